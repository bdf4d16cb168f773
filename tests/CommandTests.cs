/*
 * Clicks two command buttons on a workbook opened in a Case: button20 must pass a command and the
 * case directory to a stub process, and button29 must answer a workbook whose A1 holds 2024 with
 * one refusal message.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MiroLin.Tests
{
    public class CommandTests
    {
        [Fact]
        public void Button20SendsItsCommandWithTheWorkbookToJoyaudit()
        {
            using (Case c = new Case())
            {
                c.Open(Case.Workpaper("审定表"));
                // The variable is set both in this process and on the child's start info, so this
                // process and the started stub both carry the case directory.
                Environment.SetEnvironmentVariable("JOYAUDIT_DIR", c.Dir);
                ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Case.Root, "stubs", "joyaudit", "joyaudit")) { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["JOYAUDIT_DIR"] = c.Dir;
                using (Process joyaudit = Process.Start(start))
                {
                    try
                    {
                        // The first output line is read and dropped before the click, so the next
                        // ReadLine returns the stub's reply to button20: the command name and the
                        // case directory joined by a pipe.
                        joyaudit.StandardOutput.ReadLine();
                        c.Click("button20");
                        Assert.Equal("received: SearchAccount.frm_Cred_AuditSample.paper.xlsx|" + c.Dir, joyaudit.StandardOutput.ReadLine());
                    }
                    finally
                    {
                        // Kill runs even when the assertion fails, so the stub does not outlive
                        // the test.
                        joyaudit.Kill();
                    }
                }
                Assert.Empty(c.Messages);
            }
        }

        [Fact]
        public void Button29RefusesAWorkpaperOfAnotherYear()
        {
            using (Case c = new Case())
            {
                c.Open(Case.Workpaper("审定表"));
                // Writing 2024 into A1 must make button29 answer with exactly this one message and
                // nothing else.
                c.Sheet("审定表").get_Range("A1").Value = 2024;
                c.Click("button29");
                Assert.Equal(new[] { "此种多年度模式下不能增加底稿信息！" }, c.Messages);
            }
        }
    }
}
