using System;
using System.Configuration;
using System.IO;
using PrinoVex.Office.Excel;
using PrinoVex.Office.Factory;
using PrinoVex.Office.Powerpoint;
using PrinoVex.Office.Word;
using Xunit;

namespace PrinoVex.Tests
{
    public class OfficeReaderFactoryTests
    {
        /// <summary>
        /// Each case writes the ReaderMode setting into the running program's configuration file
        /// (null removes it), so every call after the first also shows the change taking effect
        /// without a restart.
        /// </summary>
        [Theory]
        [InlineData("MSExcel", typeof(ExcelRepair))]
        [InlineData("MSPowerpoint", typeof(PowerpointRepair))]
        [InlineData("MSWord", typeof(WordRepair))]
        [InlineData("MSOffice", typeof(WordRepair))]
        [InlineData("Bogus", null)]
        [InlineData(null, null)]
        public void CreateInstance_ReturnsTheReaderOfTheModeNowConfigured(string p_strMode, Type p_expectedType)
        {
            string l_strSetting = p_strMode == null ? "" : "<add key=\"ReaderMode\" value=\"" + p_strMode + "\" />";
            File.WriteAllText(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath, "<configuration><appSettings>" + l_strSetting + "</appSettings></configuration>");

            var l_reader = new OfficeReaderFactory().CreateInstance("report.bin");

            Assert.Equal(p_expectedType, l_reader?.GetType());
        }
    }
}
