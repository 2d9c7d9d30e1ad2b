/*
 * Declares the wecrd.dll entry points and the numbers that go with them: the card model, the two
 * port modes and the error codes. The driver returns every result as an int, where zero means
 * success and a negative value is one of the codes below. Main treats a negative result from
 * we_OpenCard as an error and otherwise uses it as the handle for all later calls. Port values
 * come back through ref parameters.
 */
using System.Runtime.InteropServices;

namespace SimpleIO
{
    internal static class WeCrd
    {

        // BrisaRel Card/Driver Constants
        // The first constant below is always the Model Name/Number of the card.
        public const int WECRD_155B = 10;     // CRD155B
        /// <summary>
        /// Mode values passed to we_ConfigureCard.
        /// </summary>
        public const int WECRD_INPUT = 1;     // Input Mode
        public const int WECRD_OUTPUT = 2;    // Output Mode
        public const int WECRD_SUCCESS = 0;   // Function Succeeded

        // BrisaRel Error Return Codes
        public const int WECRD_GENERAL_ERROR = -1;  // Reserved for future use
        /// <summary>
        /// Error codes are negative so that callers can tell them apart from handles and successful
        /// results with a single less-than-zero test.
        /// </summary>
        public const int WECRD_IO_ERROR = -10;  // IOCTL Error in Kernel Mode Driver
        public const int WECRD_INVALID_HANDLE = -101; // Handle is not correctly opened.
        public const int WECRD_INVALID_MODEL = -102; // Model number is incorrect
        public const int WECRD_INVALID_ADDRESS = -103; // Base Address is incorrect
        public const int WECRD_INVALID_PORT = -104; // Port number is incorrect
        public const int WECRD_INVALID_PORTMODE = -105; // Port Mode is not 1 (Input) or 2 (Output)
        public const int WECRD_INVALID_PORTVALUE = -106; // Data value not suitable for specified port
        public const int WECRD_ADDRESS_CONFLICT = -114; // Address of this card conflicts with another card
        /// <summary>
        /// Main checks for this code to tell the user to verify the base address.
        /// </summary>
        public const int WECRD_CARD_NOTFOUND = -115;
        public const int WECRD_WRONG_PORTMODE = -150; // Port Mode incorrect for requested operation

        // BrisaRel CARD API DLL Functions declarations
        [DllImport("wecrd.dll", EntryPoint = "we_OpenCard", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_OpenCard(int Model, int BaseAddr);
        /// <summary>
        /// SetLastError lets a caller fetch the OS error code with Marshal.GetLastWin32Error right
        /// after the call returns.
        /// </summary>
        [DllImport("wecrd.dll", EntryPoint = "we_ConfigureCard", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_ConfigureCard(int Handle, int Port, int Mode);
        [DllImport("wecrd.dll", EntryPoint = "we_OutputValue", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_OutputValue(int Handle, int Port, int Value);
        /// <summary>
        /// The ref int is passed as a pointer, which the driver fills with the value it reads.
        /// </summary>
        [DllImport("wecrd.dll", EntryPoint = "we_InputValue", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_InputValue(int Handle, int Port, ref int Value);
        [DllImport("wecrd.dll", EntryPoint = "we_ReadBack", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_ReadBack(int Handle, int Port, ref int Value);
        [DllImport("wecrd.dll", EntryPoint = "we_CloseCard", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_CloseCard(int Handle);
        [DllImport("wecrd.dll", EntryPoint = "we_CloseAllCards", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int we_CloseAllCards(int Reserved);
    }
}
