/*
 * Merges PDFs into one file: the first argument is the output path, each later argument is an
 * input PDF whose pages are appended in argument order, and a "/d" argument makes the inputs get
 * deleted after saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Pdf;
using System.IO;
using PdfSharp.Pdf.IO;

namespace PdfMerge
{
    class Program
    {
        static void Main(string[] args)
        {
            // Create a new PDF document
            PdfDocument outPdf = new PdfDocument();

            outPdf.PageLayout = PdfPageLayout.TwoColumnLeft;
            // Clears any earlier output; File.Delete does nothing if the file is absent.
            File.Delete(args[0]);
            int maxPageCount = 0;
            bool deletePdfs = false;
            List<string> pdfs = new List<string>();
            for (int i = 1; i < args.Count(); i++)
            {
                // Case-insensitive, so "/D" also works, and the flag is never opened as a PDF.
                if (args[i].ToLower().Equals("/d"))
                {
                    deletePdfs = true;
                }
                else
                    pdfs.Add(args[i]);
            }
            // Iterate files
            foreach (string file in pdfs)
            {
                // Open the document to import pages from it.
                PdfDocument inputDocument = PdfReader.Open(file, PdfDocumentOpenMode.Import);

                maxPageCount = Math.Max(maxPageCount, inputDocument.PageCount);

                // Iterate pages
                foreach (PdfPage page in inputDocument.Pages)
                {
                    // Add the page
                    outPdf.AddPage(page);
                }
            }
            outPdf.Save(args[0]);
            outPdf.Close();
            // Deletion follows a completed Save, so an exception while merging leaves the inputs
            // intact.
            if (deletePdfs)
            {
                foreach (string file in pdfs)
                {
                    File.Delete(file);
                }
            }
        }
    }
}
