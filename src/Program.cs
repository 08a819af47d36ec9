/*
 * Extracts the files embedded in a PDF into a folder. It opens the PDF named by the first argument
 * and walks the catalog's Names, EmbeddedFiles and Names array. For each file specification found,
 * it writes each stream listed under its EF dictionary to the folder given by the second argument.
 * Each written path is also printed to the console.
 */
using System;
using System.IO;
using PdfReader = iTextSharp.text.pdf.PdfReader;
using PdfDictionary = iTextSharp.text.pdf.PdfDictionary;
using PdfReaderInstance = iTextSharp.text.pdf.PdfReaderInstance;
using PdfName = iTextSharp.text.pdf.PdfName;
using PdfArray = iTextSharp.text.pdf.PdfArray;
using PdfObject = iTextSharp.text.pdf.PdfObject;
using PdfNumber = iTextSharp.text.pdf.PdfNumber;
using PdfString = iTextSharp.text.pdf.PdfString;
using PRStream = iTextSharp.text.pdf.PrStream;

namespace PDFExtract
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length >= 2)
            {
                string pdf_name = args[0];
                // Appending a separator lets output paths be built by plain string concatenation
                // below; an empty folder argument is left as is, so files land in the current
                // directory.
                if (args[1].Length > 0 && !Path.EndsInDirectorySeparator(args[1]))
                    args[1] += Path.DirectorySeparatorChar;

                using PdfReader reader = new PdfReader(pdf_name);
                int j = 0;

                PdfDictionary dictNames = reader.Catalog.GetAsDict(PdfName.Names);
                if (dictNames != null)
                {
                    PdfDictionary dictEmbedded = dictNames.GetAsDict(PdfName.Embeddedfiles);
                    if (dictEmbedded != null)
                    {
                        PdfArray arrayNames = dictEmbedded.GetAsArray(PdfName.Names);
                        if (arrayNames != null)
                        {
                            // The name-tree Names array alternates names and file specifications,
                            // so [name0, spec0, name1, spec1] has size 4.
                            j = arrayNames.Size;
                            for (int i = 0; i < j; i++)
                            {
                                // Together with the loop's own increment, this visits only the odd
                                // indices 1, 3 and so on, which hold the file specification of
                                // each pair.
                                i++;
                                PdfDictionary fileSpec = arrayNames.GetAsDict(i);
                                if (fileSpec != null)
                                {
                                    PdfDictionary refs = fileSpec.GetAsDict(PdfName.EF);
                                    // Each key in EF, such as F or UF, names one embedded stream,
                                    // and the output file name is read from the file specification
                                    // under that same key.
                                    foreach (PdfName key in refs.Keys)
                                    {
                                        PRStream file = (PRStream)PdfReader.GetPdfObject(refs.GetAsIndirectObject(key));
                                        if (file != null)
                                        {

                                            String orginalFilename = fileSpec.GetAsString(key).ToString();
                                            // Only the part after the last slash or backslash is
                                            // kept, so "docs/a.txt" is written as "a.txt" in the
                                            // output folder.
                                            if (orginalFilename.IndexOfAny(new char[] { '\\', '/' }) >= 0)
                                            {
                                                string[] StrList = orginalFilename.Split(new char[] { '\\', '/' });
                                                Console.WriteLine(args[1] + StrList[StrList.Length - 1]);
                                                File.WriteAllBytes(args[1] + StrList[StrList.Length - 1], PdfReader.GetStreamBytes(file));
                                            }
                                            else
                                            {
                                                Console.WriteLine(args[1] + fileSpec.GetAsString(key).ToString());
                                                File.WriteAllBytes(args[1] + fileSpec.GetAsString(key).ToString(), PdfReader.GetStreamBytes(file));
                                            }
                                        }


                                    }
                                }
                            }
                        }
                    }
                }                
            }
            else
                Console.WriteLine("Usage: PDFExtract.exe <pdf_file> <output_folder>");
        }
    }
}
