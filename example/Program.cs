using System;
using PrinoVex.Office.Factory;
using PrinoVex.Office.IOffice;

namespace PrinoVex.Example
{
    /// <summary>
    /// Prints which reader the factory hands out, for the configured reader mode, for each path given
    /// </summary>
    public static class Program
    {
        public static void Main(string[] p_args)
        {
            OfficeReaderFactory l_factory = new OfficeReaderFactory();
            foreach (string l_strFilePath in p_args)
            {
                IOfficeReader l_reader = l_factory.CreateInstance(l_strFilePath);
                Console.WriteLine(l_strFilePath + ": " + (l_reader == null ? "no reader for the configured mode" : l_reader.GetType().Name));
            }
        }
    }
}
