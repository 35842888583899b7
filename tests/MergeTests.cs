/*
 * Tests the PdfMerge program end to end. Each test builds small PDFs in a temporary directory,
 * runs the program's entry point with the output path first and the inputs after it, then reads
 * the result back. Page widths mark each page, so comparing width arrays checks both page count
 * and order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PdfMerge.Tests
{
    public class MergeTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own directory and the
        /// same file names never collide.
        /// </summary>
        string dir = Directory.CreateTempSubdirectory().FullName;

        // Writes a PDF whose pages have the given widths, so that page order shows.
        string Make(string name, params int[] widths)
        {
            PdfDocument doc = new PdfDocument();
            foreach (int width in widths)
            {
                doc.AddPage().Width = XUnit.FromPoint(width);
            }
            string path = Path.Combine(dir, name);
            doc.Save(path);
            return path;
        }

        // Runs the program's own Main, as the dotnet host starts it.
        static void Run(params string[] args)
        {
            // Exceptions thrown inside Main reach the caller wrapped in a
            // TargetInvocationException, which is why the failing run is checked with ThrowsAny.
            Assembly.Load("PdfMerge").EntryPoint.Invoke(null, new object[] { args });
        }

        static int[] Widths(string path)
        {
            PdfDocument doc = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            // Every merged output must use the two-column-left page layout.
            Assert.Equal(PdfPageLayout.TwoColumnLeft, doc.PageLayout);
            return doc.Pages.Cast<PdfPage>().Select(page => (int)page.Width.Point).ToArray();
        }

        [Fact]
        public void MergesEveryPageInArgumentOrderOverAnOldOutput()
        {
            string a = Make("a.pdf", 300, 310), b = Make("b.pdf", 320), output = Make("out.pdf", 400);
            Run(output, a, b);
            Assert.Equal(new[] { 300, 310, 320 }, Widths(output));
            Assert.True(File.Exists(a) && File.Exists(b));
        }

        [Fact]
        public void DeletesInputsOnlyOnceTheOutputIsWritten()
        {
            string a = Make("a.pdf", 300), b = Make("b.pdf", 320), output = Path.Combine(dir, "out.pdf");
            // Saving under /proc fails on Linux, and the inputs must survive because deletion
            // comes only after a successful write.
            Assert.ThrowsAny<Exception>(() => Run("/proc/out.pdf", a, b, "/d"));
            Assert.True(File.Exists(a) && File.Exists(b));
            // The delete flag works in upper case and between inputs.
            Run(output, a, "/D", b);
            Assert.Equal(new[] { 300, 320 }, Widths(output));
            Assert.False(File.Exists(a) || File.Exists(b));
        }
    }
}
