using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SimpleIO.Tests
{
    // Drives the form as the program joins it, on the stand-in card of stubs/, whose lines file
    // WECRD_LINES points at a temporary file.
    public class MainTests : IDisposable
    {
        private readonly string lines = Path.GetTempFileName();
        private readonly Main form = new Main();
        private readonly Timer answer = new Timer { Interval = 50 };
        private int boxes;

        public MainTests()
        {
            Environment.SetEnvironmentVariable("WECRD_LINES", lines);
            // OK on every message box: the start's warning and the error boxes.
            answer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is Main)).ToList())
                {
                    box.DialogResult = DialogResult.OK;
                    boxes++;
                }
            };
            answer.Start();
            form.Show(); // its load opens the card and configures the ports
            Assert.Equal(1, boxes);
        }

        public void Dispose()
        {
            answer.Dispose();
            form.Dispose();
            File.Delete(lines);
        }

        private int Line(int port) => int.Parse(File.ReadAllText(lines).Split(' ')[port - 1]);

        [Fact]
        public void WriteDrivesPort1AndShowsAnErrorForAValueOutOfRange()
        {
            form.txtOutValue.Text = "42";
            form.btnWrite.PerformClick();
            Assert.Equal(42, Line(1));
            Assert.Equal(1, boxes);

            form.txtOutValue.Text = "300";
            form.btnWrite.PerformClick();
            Assert.Equal(2, boxes);
            Assert.Equal(42, Line(1));
        }

        [Fact]
        public void ReadShowsTheValueOnPort2()
        {
            File.WriteAllText(lines, "0 165 0");
            form.btnRead.PerformClick();
            Assert.Equal("165", form.lblInValue.Text);
        }
    }
}
