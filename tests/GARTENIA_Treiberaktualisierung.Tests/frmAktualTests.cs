using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Treiberaktualisierung
{
    // Alle Tests in einer Klasse, nacheinander: sie teilen Registry, aktuelles Verzeichnis und EXE-Ordner.
    public class frmAktualTests
    {
        // Die EXE liegt als Kopie in einem temporären Ordner: neben ihr stehen die neuen Versionen.
        static readonly string sExeOrdner = NeuerOrdner();
        static readonly Assembly oProgramm = ExeLaden();

        static string NeuerOrdner()
        {
            string sOrdner = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(sOrdner);
            return sOrdner;
        }

        static Assembly ExeLaden()
        {
            string sExe = System.IO.Path.Combine(sExeOrdner, "GARTENIA_Treiberaktualisierung.exe");
            System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GARTENIA_Treiberaktualisierung.exe"), sExe);
            return Assembly.LoadFile(sExe);
        }

        public frmAktualTests()
        {
            // Die Registry der Tests ist ein temporärer Ordner, den der Testbefehl setzt.
            Assert.NotNull(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"));
            Environment.CurrentDirectory = NeuerOrdner();
            foreach (string sName in new[] { "GARTENIA-CardReader.exe", "GARTENIA-TachoCard.exe", "CardReaderTool.exe" })
            {
                System.IO.File.Delete(System.IO.Path.Combine(sExeOrdner, sName));
            }
        }

        // Wie Program.Main: new frmAktual(), dann angezeigt.
        static Form Formular()
        {
            Form oForm = (Form)Activator.CreateInstance(oProgramm.GetType("Treiberaktualisierung.frmAktual"));
            oForm.Show();
            return oForm;
        }

        [Fact]
        public void Start_zeigt_Titel_CardReader()
        {
            Form oForm = Formular();
            Assert.Equal("Treiberaktualisierung GARTENIA-CardReader", oForm.Text);
            oForm.Close();
        }
    }
}
