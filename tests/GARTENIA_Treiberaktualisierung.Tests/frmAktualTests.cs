/*
 * Drives the update form end to end. A copy of the application EXE is loaded by reflection from a
 * temporary folder. Each test places new driver files beside it, registers installed driver paths
 * in the registry, shows frmAktual and clicks its buttons, then checks which files were replaced,
 * backed up or left alone. The EXE folder and the loaded assembly are static and live for the
 * whole class. The constructor runs before each test: it gives a fresh current directory and
 * removes the previous test's new versions. A timer closes any message a click opens, so the click
 * can return.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Treiberaktualisierung
{
    // Alle Tests in einer Klasse, nacheinander: sie teilen Registry, aktuelles Verzeichnis und EXE-Ordner.
    public class frmAktualTests
    {
        // Die EXE liegt als Kopie in einem temporären Ordner: neben ihr stehen die neuen Versionen.
        static readonly string sExeOrdner = NeuerOrdner();
        /// <summary>
        /// Static initializers run in textual order, so sExeOrdner is already set when ExeLaden
        /// runs.
        /// </summary>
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
            // The random folder is new, so File.Copy finds no existing target. LoadFile then gives
            // the assembly this folder as its location rather than the test output folder.
            System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GARTENIA_Treiberaktualisierung.exe"), sExe);
            return Assembly.LoadFile(sExe);
        }

        public frmAktualTests()
        {
            // Die Registry der Tests ist ein temporärer Ordner, den der Testbefehl setzt.
            Assert.NotNull(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"));
            // A fresh, empty current directory keeps relative file paths written by one test out
            // of the next.
            Environment.CurrentDirectory = NeuerOrdner();
            // File.Delete does nothing for a missing file, so this also works before the first
            // test. Only the new versions are removed; the EXE copy stays.
            foreach (string sName in new[] { "GARTENIA-CardReader.exe", "GARTENIA-TachoCard.exe", "CardReaderTool.exe" })
            {
                System.IO.File.Delete(System.IO.Path.Combine(sExeOrdner, sName));
            }
        }

        static string Datei(string sOrdner, string sName, string sInhalt)
        {
            string sPfad = System.IO.Path.Combine(sOrdner, sName);
            System.IO.File.WriteAllText(sPfad, sInhalt);
            return sPfad;
        }

        static void Registrieren(string sCardReader, string sTachoCard)
        {
            // SetValue creates missing keys. The tests expect the update to find the installed
            // drivers through these ExeName values.
            Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GARTENIA\\GARTENIA-CardReader", "ExeName", sCardReader);
            Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GARTENIA\\GARTENIA-TachoCard2", "ExeName", sTachoCard);
        }

        // Wie Program.Main: new frmAktual(), dann angezeigt.
        static Form Formular()
        {
            // Show rather than ShowDialog, so the test keeps running while the form is open.
            Form oForm = (Form)Activator.CreateInstance(oProgramm.GetType("Treiberaktualisierung.frmAktual"));
            oForm.Show();
            return oForm;
        }

        // Klickt "Treiberaktualisierung"; ein Timer schließt die Meldung. Gibt zurück, ob sie gezeigt wurde.
        static bool TreiberaktualisierungKlicken(Form oForm)
        {
            bool bMeldung = false;
            // A WinForms timer ticks only while messages are pumped. It therefore fires inside the
            // modal loop of a message shown during the click.
            Timer oTimer = new Timer();
            oTimer.Interval = 200;
            oTimer.Tick += (s, e) =>
            {
                // Matching the exact caption skips the main form, whose title is
                // "Treiberaktualisierung GARTENIA-CardReader".
                Form oMeldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Treiberaktualisierung");
                if (oMeldung != null)
                {
                    bMeldung = true;
                    oMeldung.Close();
                }
            };
            oTimer.Start();
            ((Button)oForm.Controls["ButGo"]).PerformClick();
            // Stopped so it cannot close a message in a later test.
            oTimer.Stop();
            return bMeldung;
        }

        [Fact]
        public void Start_zeigt_Titel_CardReader()
        {
            Form oForm = Formular();
            Assert.Equal("Treiberaktualisierung GARTENIA-CardReader", oForm.Text);
            oForm.Close();
        }

        [Fact]
        public void Treiberaktualisierung_ersetzt_installierte_Treiber()
        {
            // Each driver gets its own folder so that backups and extra files in it can be counted
            // exactly.
            string sCardReader = Datei(NeuerOrdner(), "GARTENIA-CardReader.exe", "alt CardReader");
            string sTachoCard = Datei(NeuerOrdner(), "GARTENIA-TachoCard.exe", "alt TachoCard");
            Registrieren(sCardReader, sTachoCard);
            Datei(sExeOrdner, "GARTENIA-CardReader.exe", "neu CardReader");
            Datei(sExeOrdner, "GARTENIA-TachoCard.exe", "neu TachoCard");
            Datei(sExeOrdner, "CardReaderTool.exe", "neu Tool");

            Form oForm = Formular();
            Assert.True(TreiberaktualisierungKlicken(oForm));
            // After a successful update the form closes itself.
            Assert.True(oForm.IsDisposed);

            string sCardReaderOrdner = System.IO.Path.GetDirectoryName(sCardReader);
            string sTachoCardOrdner = System.IO.Path.GetDirectoryName(sTachoCard);
            Assert.Equal("neu CardReader", System.IO.File.ReadAllText(sCardReader));
            Assert.Equal("neu TachoCard", System.IO.File.ReadAllText(sTachoCard));
            // Single requires exactly one backup, named B, then anything, then an underscore and
            // the original name.
            Assert.Equal("alt CardReader", System.IO.File.ReadAllText(System.IO.Directory.GetFiles(sCardReaderOrdner, "B*_GARTENIA-CardReader.exe").Single()));
            Assert.Equal("alt TachoCard", System.IO.File.ReadAllText(System.IO.Directory.GetFiles(sTachoCardOrdner, "B*_GARTENIA-TachoCard.exe").Single()));
            // The tool lands in the CardReader's folder.
            Assert.Equal("neu Tool", System.IO.File.ReadAllText(System.IO.Path.Combine(sCardReaderOrdner, "CardReaderTool.exe")));
            Assert.Contains("<CardReaderDN", System.IO.File.ReadAllText(@"C:\GARTENIA\Daten\Settings\Card-Reader.xml"));
        }

        [Fact]
        public void Treiberaktualisierung_ersetzt_nur_Vorhandenes_und_behaelt_Einstellungen()
        {
            // CardReader ist nicht installiert, TachoCard hat keine neue Version, die Einstellungen gibt es schon.
            string sCardReaderOrdner = NeuerOrdner();
            string sTachoCard = Datei(NeuerOrdner(), "GARTENIA-TachoCard.exe", "alt TachoCard");
            // The registered CardReader file does not exist.
            Registrieren(System.IO.Path.Combine(sCardReaderOrdner, "GARTENIA-CardReader.exe"), sTachoCard);
            Datei(sExeOrdner, "GARTENIA-CardReader.exe", "neu CardReader");
            Datei(sExeOrdner, "CardReaderTool.exe", "neu Tool");
            string sEinstellungen = Datei(Environment.CurrentDirectory, @"C:\GARTENIA\Daten\Settings\Card-Reader.xml", "eigene Einstellungen");

            Assert.True(TreiberaktualisierungKlicken(Formular()));

            // Only the tool was copied; a driver that is not installed gets no new version and no
            // backup.
            Assert.Equal(new[] { System.IO.Path.Combine(sCardReaderOrdner, "CardReaderTool.exe") }, System.IO.Directory.GetFiles(sCardReaderOrdner));
            // With no new TachoCard version, its folder gains no backup file.
            Assert.Equal(new[] { sTachoCard }, System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(sTachoCard)));
            Assert.Equal("alt TachoCard", System.IO.File.ReadAllText(sTachoCard));
            // An existing settings file is not overwritten.
            Assert.Equal("eigene Einstellungen", System.IO.File.ReadAllText(sEinstellungen));

            // Fehlt der CardReader-Ordner, scheitert das Kopieren von CardReaderTool.exe: keine Erfolgsmeldung, das Fenster bleibt.
            Registrieren(System.IO.Path.Combine(sCardReaderOrdner, "fehlt", "GARTENIA-CardReader.exe"), sTachoCard);
            Form oForm = Formular();
            // A message still appears even though the copy fails.
            Assert.True(TreiberaktualisierungKlicken(oForm));
            Assert.False(oForm.IsDisposed);
            oForm.Close();
        }

        [Fact]
        public void Beenden_schliesst_Fenster()
        {
            Form oForm = Formular();
            ((Button)oForm.Controls["ButExit"]).PerformClick();
            // Exit closes and disposes the form.
            Assert.True(oForm.IsDisposed);
        }
    }
}
