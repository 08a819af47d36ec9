/*
 * Tests run the PDFExtract entry point in-process and capture its console output. Each test uses a
 * PDF built with iTextSharp whose attachments are given as name and text pairs, then checks the
 * files written and the lines printed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

public class ProgramTests
{
    static string Run(params string[] args)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        // Main is static, so the target is null, and the argument array is wrapped so it is passed
        // as one parameter.
        Assembly.Load("PDFExtract").EntryPoint.Invoke(null, new object[] { args });
        return output.ToString();
    }

    // Makes a PDF in a new temporary folder with the given attachments (name, content), and an empty output folder beside it.
    static (string pdf, string outFolder) MakePdf(params (string name, string content)[] files)
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // The trailing separator lets tests build expected paths by concatenation, as in outFolder
        // + "a.txt".
        string outFolder = Path.Combine(dir, "out") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(outFolder);
        string pdf = Path.Combine(dir, "in.pdf");
        using (var stream = new FileStream(pdf, FileMode.Create))
        {
            var document = new Document();
            PdfWriter writer = PdfWriter.GetInstance(document, stream);
            document.Open();
            document.Add(new Paragraph("attachments"));
            // Each attachment holds its content as UTF-8 bytes, and its name is used as both file
            // path and display name.
            foreach (var (name, content) in files)
                writer.AddFileAttachment(PdfFileSpecification.FileEmbedded(writer, name, name, Encoding.UTF8.GetBytes(content)));
            document.Close();
        }
        return (pdf, outFolder);
    }

    [Fact]
    public void WritesEachEmbeddedFileUnderItsOwnName()
    {
        // The backslash name checks that only the final file name is kept, so b.csv lands directly
        // in the output folder.
        var (pdf, outFolder) = MakePdf(("a.txt", "first file"), (@"sub\b.csv", "x,y\n1,2\n"));

        string printed = Run(pdf, outFolder);

        Assert.Equal("first file", File.ReadAllText(outFolder + "a.txt"));
        Assert.Equal("x,y\n1,2\n", File.ReadAllText(outFolder + "b.csv"));
        // The printed lines are the written paths, in attachment order.
        Assert.Equal(new[] { outFolder + "a.txt", outFolder + "b.csv" },
            printed.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));

        // This folder has no trailing separator, which checks that output still lands inside it.
        string bareFolder = Path.Combine(Path.GetDirectoryName(pdf), "bare");
        Directory.CreateDirectory(bareFolder);
        Run(pdf, bareFolder);
        Assert.Equal("first file", File.ReadAllText(Path.Combine(bareFolder, "a.txt")));
    }

    [Fact]
    public void PrintsUsageWithFewerThanTwoArguments()
    {
        Assert.Equal("Usage: PDFExtract.exe <pdf_file> <output_folder>" + Environment.NewLine, Run("only.pdf"));
    }

    [Fact]
    public void WritesNothingForPdfWithoutEmbeddedFiles()
    {
        var (pdf, outFolder) = MakePdf();

        Assert.Equal("", Run(pdf, outFolder));
        Assert.Empty(Directory.GetFileSystemEntries(outFolder));
    }
}
