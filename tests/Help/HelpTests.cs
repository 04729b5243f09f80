using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Ac.Products;
using FenteTia.CutOpening.Commands;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using Xunit;

namespace FenteTia.CutOpening.Tests.Help
{
    /// <summary>
    /// Help opens its address through the link launcher (BROWSER pointed at a script that writes down what it is
    /// handed); About shows the package's about box (under Xvfb).
    /// </summary>
    public class HelpTests
    {
        [Fact]
        public void HelpOpensTheComponentsAddressWhenSetElseTheEditionsDefault()
        {
            string opener = Path.Combine(Path.GetTempPath(), "cutopening-browser.sh"), log = opener + ".log";
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> \"$0.log\"\n");
            File.Delete(log);
            Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", opener);
            var custom = new Parameter { Name = "EHelpUrl", Value = "https://help.example/cut" };
            CurrentPackage.Component.Parameters.Add(custom);
            string Opened(int count)
            {
                new cEHelp().Start();
                for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < count); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }

                return File.ReadAllLines(log).Last();
            }

            try
            {
                Assert.Equal("https://help.example/cut", Opened(1));
                CurrentPackage.Component.Parameters.Remove(custom);
                Assert.Equal("http://www.vendor.example/products/tools4revit/cut-opening-free/e-help", Opened(2));
                GlobalParametersOpenings.AppVersion = AppVersionLevel.Pro;
                Assert.Equal("https://docs.vendor.example/3d-modeling-and-design/cut-opening", Opened(3));
            }
            finally
            {
                CurrentPackage.Component.Parameters.Remove(custom);
                GlobalParametersOpenings.AppVersion = AppVersionLevel.Free;
                Environment.SetEnvironmentVariable("BROWSER", null);
            }
        }

    }
}
