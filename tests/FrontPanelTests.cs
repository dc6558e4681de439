/*
 * Tests the mode's front panel through the StartedProgram helpers. Each test starts the program
 * and may switch to Log Plot with a SCPI line. It then presses keys by their labels and checks
 * which soft panel Menu holds. The expected texts in Printed are the lines written by the stub
 * save/recall and message services, so the file type and index reaching the export or import call
 * can be read from them.
 */
using System;
using System.Linq;
using Agilent.SA.AppCommon;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.Measurements.LogPlot;
using Keysight.SA.Data;
using Xunit;

namespace Agilent.SA.PhaseNoise.Tests
{
    public class FrontPanelTests : StartedProgram
    {
        /// <summary>
        /// Save runs the Export panel that the mode registered with ISaveRecallUI, so the cast
        /// fails if a different panel is showing.
        /// </summary>
        ExportDataPanel SaveInLogPlot()
        {
            Start();
            Send(":CONF:LPLot");
            Click("Save");
            return (ExportDataPanel)Menu;
        }

        /// <summary>
        /// Recall opens the RecallPanel held by AppPanelProvider, and its "Data (Import)" key leads
        /// on to the import panel returned here.
        /// </summary>
        ImportDataPanel RecallDataInLogPlot()
        {
            Start();
            Send(":CONF:LPLot");
            Click("Recall");
            Click("Data (Import)");
            return (ImportDataPanel)Menu;
        }

        [Fact]
        public void ModeSetupShowsItsHelpContextsWithoutMinCarrierLevel()
        {
            Start();

            Click("Mode Setup");

            Assert.Equal("Mode Setup", Menu.Title);
            Assert.Equal(18507, Menu.HelpContext);
            Assert.Equal(18509, Menu.Controls.OfType<SoftKeyBase>().Single(k => k.LabelText1 == "Restore Mode Defaults").HelpContext);
            // The label is SoftpanelResources.MinCarrierLvl, so that key must stay hidden in Mode
            // Setup.
            Assert.False(IsShown("Min Carrier Level"));
        }

        [Fact]
        public void LogPlotExportsTheChosenTraceAndItsResults()
        {
            var export = SaveInLogPlot();
            Assert.True(export.TraceButton.Enabled);
            Assert.True(IsShown("Meas Results"));
            // In Log Plot the visible Meas Results key names its current kind as "Data", while
            // other measurements leave this text null.
            Assert.Equal("Data", Menu.Controls.OfType<SoftKeyBase>().Single(k => k.Visible && k.LabelText1 == "Meas Results").SupplementalText);

            Click("Trace");
            Assert.Same(export.m_selectTracePanel, Menu);
            Assert.Equal(SoftKeyStates.latched, export.m_selectTracePanel.Trace1Button.KeyState);
            Click("Trace 2");
            Assert.Same(export, Menu);
            Assert.Equal("2", export.TraceButton.SupplementalText);
            Click("Save As...");
            // The stub export writes "Exported", then the container type, then the index: Trace 2
            // gives IQWaveform with index 2.
            Assert.Equal("Exported IQWaveform 2", Printed());

            Click("Meas Results");
            Assert.Same(export.m_selectMeasResultsPanel, Menu);
            Assert.False(IsShown("Marker Table"));
            Click("Data");
            Assert.Same(export, Menu);
            // Choosing Data releases the Trace key to normal, so the next save goes out as
            // MeasResults, here with index 1.
            Assert.Equal(SoftKeyStates.normal, export.TraceButton.KeyState);
            Click("Save As...");
            Assert.Equal("Exported MeasResults 1", Printed());
        }

        [Fact]
        public void OtherMeasurementsExportThroughTheBaseKeys()
        {
            Start();

            Click("Save");

            var export = (ExportDataPanel)Menu;
            Assert.False(export.TraceButton.Enabled);
            Assert.Null(Menu.Controls.OfType<SoftKeyBase>().Single(k => k.Visible && k.LabelText1 == "Meas Results").SupplementalText);
        }

        [Fact]
        public void UnsupportedTraceNumberThrows()
        {
            SaveInLogPlot().TraceButton.SupplementalText = "4";

            // Assert.Throws matches the exact type, so a subclass of Exception thrown for trace
            // "4" would fail this test.
            Assert.Throws<Exception>(() => Click("Trace"));
        }

        [Fact]
        public void MarkerTableExportNeedsTheTableOn()
        {
            var export = SaveInLogPlot();
            Click("Meas Results");
            // Behind the licence: the key gets the value the licensed panel gives it, then is pressed.
            var markerTable = export.m_selectMeasResultsPanel.MarkerTableButton;
            markerTable.ButtonData = "Marker Table";
            markerTable.Press();
            Assert.Same(export, Menu);

            Click("Save As...");
            // -250 is MASS_STORAGE_ERROR, which the stub message service writes as number, comma
            // and quoted text, and the export panel stays open.
            Assert.Equal("-250,\"Mkr Table must be on to save Mkr Table as Meas Results\"", Printed());
            Assert.Same(export, Menu);

            var lpl = (IDataDictionary)App.DataDictionary["LPL"];
            // Turning on the LPL MarkerTable parameter lets the same save through as MarkerTable
            // 2, and Menu then becomes null.
            lpl.SafeGet<IBooleanParameter>(NameStrings.MarkerTable).Value = true;
            Click("Save As...");
            Assert.Equal("Exported MarkerTable 2", Printed());
            Assert.Null(Menu);
        }

        [Fact]
        public void LogPlotImportsATraceAndClosesThePanel()
        {
            var import = RecallDataInLogPlot();
            Assert.True(import.TraceButton.Enabled);
            Assert.True(import.OpenButton.Enabled);

            Click("Trace");
            Assert.Same(import.m_selectTracePanel, Menu);
            Click("Trace 3");
            Assert.Same(import, Menu);
            Assert.Equal("3", import.TraceButton.SupplementalText);
            Click("Open...");

            Assert.Equal("Imported IQWaveform 3", Printed());
            // After a successful open, the context goes back to the Recall panel.
            Assert.IsType<RecallPanel>(Menu);
        }

        [Fact]
        public void OpenDoesNothingInHelpMode()
        {
            RecallDataInLogPlot();
            Click("Trace");
            Click("Trace 2");
            AppHelpProvider.State = true;

            Click("Open...");

            // An empty Printed shows that the import service never ran while help mode was on.
            Assert.Equal("", Printed());
            Assert.IsType<ImportDataPanel>(Menu);
        }

        [Fact]
        public void OpeningAnUnsupportedFileTypeThrows()
        {
            RecallDataInLogPlot();
            Click("Amplitude Correction");

            // Amplitude Correction picks a file type that Open does not handle, and the exact
            // Exception type is expected.
            Assert.Throws<Exception>(() => Click("Open..."));
        }

        [Fact]
        public void OtherMeasurementsImportOnlyInputCorrections()
        {
            Start();
            Click("Recall");
            Click("Data (Import)");

            var import = (ImportDataPanel)Menu;
            // Outside Log Plot, only the input correction key stays enabled.
            Assert.False(import.TraceButton.Enabled);
            Assert.False(import.OpenButton.Enabled);
            Assert.True(import.InputCorrectionButton.Enabled);
        }

        [Fact]
        public void RecallPanelHidesTraceUpdate()
        {
            Start();

            Click("Recall");

            var recall = (RecallPanel)Menu;
            Assert.False(recall.TraceUpdateButton.Visible);
            Assert.Equal("", recall.StateButton.SupplementalText);
        }
    }
}
