/*
 * Static helpers for email checks, file and string encryption, license keys and XML splitting.
 * EncryptFile writes a two-line product and expiry record, encrypts it with DES under
 * Env.CurrentDirectory, and DecryptFile reads those two values back with the same key.
 * GenerateLicenseKey hashes an identifier with SHA-256 and formats part of the hash as a key. Both
 * split methods stream an XML file and copy every node to the current output writer, copying each
 * target element whole. When a file's quota is met, that file is closed and CreateOutputFile opens
 * the next one, reopening the ancestors still open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;

namespace Wpf.Utility
{
    internal static class CommonFuncs
    {
        public static bool IsValidEmailAddress(this string s)
        {
            Regex regex = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
            return regex.IsMatch(s);
        }


        /// <summary>
        /// Both names are taken relative to Env.CurrentDirectory. The plain record, ProductId:value
        /// and ExpireDate:value on two lines, is written first. It is then read back whole,
        /// encrypted with DES into the output file, and the plain file is deleted. The ASCII bytes
        /// of key serve as both DES key and IV, so key must be eight characters or setting Key
        /// throws. Exceptions are shown in a message box and the debug output, not passed to the
        /// caller.
        /// </summary>
        public static void EncryptFile(string productId,
            string expireDate, string inputfilename, string outputfilename, string key)
        {

            // The names are always joined to the base folder with a backslash, whatever form they
            // have.
            inputfilename = Env.CurrentDirectory + "\\" + inputfilename;
            outputfilename = Env.CurrentDirectory + "\\" + outputfilename;

            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(inputfilename))
                {
                    sw.WriteLine("ProductId:" + productId);
                    sw.WriteLine("ExpireDate:" + expireDate);
                    sw.Close();
                }

                using (System.IO.FileStream fsInput
                    = new System.IO.FileStream(inputfilename,
                    System.IO.FileMode.Open,
                    System.IO.FileAccess.Read))

                using (System.IO.FileStream fsEncrypted
                    = new System.IO.FileStream(outputfilename,
                    System.IO.FileMode.Create,
                    System.IO.FileAccess.Write))
                using (DESCryptoServiceProvider DES
                    = new DESCryptoServiceProvider())
                {
                    DES.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
                    DES.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
                    using (ICryptoTransform desencrypt = DES.CreateEncryptor())
                    using (System.Security.Cryptography.CryptoStream cryptostream
                        = new System.Security.Cryptography.CryptoStream(fsEncrypted,
                        desencrypt,
                        System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        // One buffer sized by the file's length holds the whole plain record,
                        // which is only the two short lines.
                        byte[] bytearrayinput = new byte[fsInput.Length];
                        fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
                        cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
                        // Closing the CryptoStream writes the final padded block; without it the
                        // output would lack its last block and could not be decrypted.
                        cryptostream.Close();
                    }
                    // The input is closed before File.Delete, because Windows will not delete a
                    // file that is still open.
                    fsInput.Close();
                    System.IO.File.Delete(inputfilename);
                    fsEncrypted.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                System.Diagnostics.Debug.WriteLine("EncryptFile="+ex.Message);
            }
        }
        /// <summary>
        /// Reverses EncryptFile: with the same eight-character key it decrypts the file under
        /// Env.CurrentDirectory and returns two items, the product id first and the expiry second.
        /// Each value is the trimmed text between the first and second colon of its line, so
        /// ExpireDate:a:b yields a. A missing line makes ReadLine return null and a line without a
        /// colon has no second part; both throw, and every exception reaches the caller.
        /// </summary>
        public static string[] DecryptFile(string inputfilename, string key)
        {
            inputfilename = Env.CurrentDirectory + "\\" + inputfilename;
            try
            {
                using (DESCryptoServiceProvider DES
                     = new DESCryptoServiceProvider())
                {
                    DES.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
                    DES.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(key);

                    using (System.IO.FileStream fsread
                        = new System.IO.FileStream(inputfilename,
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read))
                    using (ICryptoTransform desdecrypt = DES.CreateDecryptor())
                    using (System.Security.Cryptography.CryptoStream cryptostreamDecr
                        = new System.Security.Cryptography.CryptoStream(fsread,
                        desdecrypt,
                        System.Security.Cryptography.CryptoStreamMode.Read))
                    using (StreamReader sreader = new StreamReader(cryptostreamDecr))
                    {
                        string s_ProductId = sreader.ReadLine().Split(':')[1].Trim();
                        string s_ExpireDate = sreader.ReadLine().Split(':')[1].Trim();
                        sreader.Close();

                        return new string[2] { s_ProductId, s_ExpireDate };

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The same identifier always yields the same key: 25 of the 64 hex digits of its SHA-256
        /// hash, in the shape XXXXX-XXXXX-XXXXX-XXXXX-XXXXX.
        /// </summary>
        public static string GenerateLicenseKey(string productIdentifier)
        {
            return FormatLicenseKey(GetMd5Sum(productIdentifier));
        }
        /// <summary>
        /// Encodes the identifier as UTF-16, two bytes per char, which is why the buffer is Length
        /// * 2. It then hashes those bytes with SHA-256 and returns the 32 hash bytes as 64
        /// uppercase hex digits, two per byte through X2. An empty identifier still gives 64
        /// digits; a null one throws at Length.
        /// </summary>
        static string GetMd5Sum(string productIdentifier)
        {

            Encoder enc = Encoding.Unicode.GetEncoder();
            byte[] unicodeText = new byte[productIdentifier.Length * 2];
            enc.GetBytes(productIdentifier.ToCharArray(), 0, productIdentifier.Length, unicodeText, 0, true);
            SHA256 md5 = new SHA256CryptoServiceProvider();
            byte[] result = md5.ComputeHash(unicodeText);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                sb.Append(result[i].ToString("X2"));
            }
            return sb.ToString();
        }


        /// <summary>
        /// The input needs at least 25 characters or Substring throws; GetMd5Sum always supplies
        /// 64.
        /// </summary>
        static string FormatLicenseKey(string productIdentifier)
        {
            productIdentifier = productIdentifier.Substring(0, 25).ToUpper();

            char[] cs = productIdentifier.ToCharArray();
            StringBuilder sb = new StringBuilder();

            // The inner loop copies five characters and leaves i five past x, and x is then set to
            // i - 1 so that the loop's x++ lands on the next group. Trace: x=0 copies 0-4, i=5, a
            // dash is added and x becomes 5. Groups start at 0, 5, 10, 15 and 20, and after the
            // fifth group i is 25 and the loop breaks before a dash, giving 29 characters.
            for (int x = 0; x < 25; x++)
            {
                int i;
                for (i = x; i < 5 + x; i++)
                {
                    sb.Append(cs[i]);
                }

                if (i == 25)
                    break;

                x = i - 1;
                sb.Append("-");
            }

            return sb.ToString();
        }


        /// <summary>
        /// Null or empty input is returned as is. Other input is turned into UTF-8 bytes, protected
        /// by the Windows data protection API in the current user's scope with no extra entropy,
        /// and returned as Base64. Only DecryptString run under the same Windows user recovers it.
        /// </summary>
        public static string EncryptString(this string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return s;
            }

            UTF8Encoding ue = new UTF8Encoding();
            byte[] bytes = ue.GetBytes(s);

            // encrypt bytes
            byte[] encryptedBytes = ProtectedData.Protect(bytes, null, DataProtectionScope.CurrentUser);

            // encode as base64 string
            string ecs = Convert.ToBase64String(encryptedBytes);
            return ecs;
        }

        /// <summary>
        /// Null or empty input passes through. Other input must be Base64 or FromBase64String
        /// throws, and Unprotect throws when the data was protected for another user or has been
        /// altered.
        /// </summary>
        public static string DecryptString(this string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return s;
            }
            // base 64 decode
            byte[] bytes = Convert.FromBase64String(s);

            byte[] decryptedBytes = ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser);

            UTF8Encoding ue = new UTF8Encoding();

            return ue.GetString(decryptedBytes);
        }

        /// <summary>
        /// Reads arguments d (depth of the target elements), n (their name), f (files wanted) and e
        /// (index into EncodingList, whose Id becomes the output encoding). The input is read
        /// twice: once to count targets, once to copy. The result is Succ_ with the file count, the
        /// bare Succ_ with no file written when no target exists, or the exception message. Missing
        /// keys, non-numeric values, an unopenable input or f = 0 throw to the caller.
        /// </summary>
        public static string SplitBaseOnFiles(string inputPath, string outPath, Dictionary<string, string> arguments, List<App.SplitEncoding> EncodingList)
        {

            int elementDepth = Convert.ToInt32(arguments["d"]);
            string ElementName = arguments["n"];
            int CountFilesOut = Convert.ToInt32(arguments["f"]);


            // create writer object
            XmlWriterSettings xws = new XmlWriterSettings()
            {
                Indent = true,
                Encoding = EncodingList[Convert.ToInt32(arguments["e"])].Id
            };

            // Used only to create the detached attribute and element nodes that rebuild each
            // target element; nothing is saved from it.
            XmlDocument doc = new XmlDocument();
            string _out = "Succ_";
            bool containsElement = false;

            GC.Collect();
            int count = 0;
            // Drops the last four characters of outPath, so out.xml gives the prefix out and files
            // out1.xml, out2.xml; a shorter path throws.
            string outTextPath = outPath.Substring(0, outPath.Length - 4);

            using (XmlReader reader = XmlReader.Create(inputPath))
            {
                // An exception in this counting pass goes to the console and stops the count, and
                // the split then uses the partial count.
                try
                {
                    // count number of elements
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Depth == elementDepth)
                            {
                                if (reader.Name == ElementName)
                                {
                                    count++;
                                    containsElement = true;
                                }
                            }
                        }
                        reader.MoveToElement();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("\n" + ex.Message);
                }
            }

            if (containsElement)
            {
                // The quota is the count divided by f, rounded up, so fewer than f files can
                // result. For example, 10 targets with f = 3 give 4 per file (files of 4, 4 and
                // 2), and f = 6 gives 2 per file and only 5 files.
                decimal elementsPerFile = (decimal)count / CountFilesOut;
                elementsPerFile = Math.Ceiling(elementsPerFile);

                int fileIdx = 1;
                int elCount = 0;


                // Created outside the try, so a failure to open the reader or the first file
                // reaches the caller.
                XmlReader inXmlReader = XmlReader.Create(inputPath);
                XmlWriter w = XmlWriter.Create(String.Format("{0}{1}.xml", outTextPath, fileIdx), xws);

                try
                {
                    inXmlReader.MoveToContent();

                    // write elements preceding target element
                    List<XmlAttribute> att_tmp = new List<XmlAttribute>();
                    string currentElementName = String.Empty;
                    // the elements open in the output, reopened in each new file
                    List<string> openElements = new List<string>();
                    // ReadInnerXml already leaves the reader on the next node
                    bool onNextNode = false;

                    // After MoveToContent the reader sits on the root, whose start tag and
                    // attributes go to file 1. Its name becomes the first entry of openElements,
                    // so later files reopen it by name only.
                    if (inXmlReader.NodeType == XmlNodeType.Element)
                    {
                        currentElementName = inXmlReader.Name;
                        w.WriteStartElement(currentElementName);
                        openElements.Add(currentElementName);
                        if (inXmlReader.HasAttributes)
                        {
                            for (int attIdx = 0; attIdx < inXmlReader.AttributeCount; attIdx++)
                            {
                                inXmlReader.MoveToAttribute(attIdx);
                                w.WriteAttributeString(inXmlReader.Name, inXmlReader.Value);
                            }

                            inXmlReader.MoveToElement();
                        }
                    }

                    while (onNextNode || inXmlReader.Read())
                    {
                        // Reset at the top so the next pass calls Read again unless another target
                        // sets it.
                        onNextNode = false;
                        // the next file is created once there is more to write into it than end tags
                        if (w == null && WritesContent(inXmlReader))
                            w = CreateOutputFile(outTextPath, ++fileIdx, xws, openElements);
                        if (string.IsNullOrEmpty(currentElementName))
                        {
                            if (inXmlReader.NodeType == XmlNodeType.Element)
                            {
                                currentElementName = inXmlReader.Name;
                                w.WriteStartElement(currentElementName);
                                if (inXmlReader.HasAttributes)
                                {
                                    for (int attIdx = 0; attIdx < inXmlReader.AttributeCount; attIdx++)
                                    {
                                        inXmlReader.MoveToAttribute(attIdx);
                                        w.WriteAttributeString(inXmlReader.Name, inXmlReader.Value);
                                    }

                                    inXmlReader.MoveToElement();
                                }
                            }
                        }

                        //we have selected an element at choosen depth
                        if (inXmlReader.NodeType == XmlNodeType.Element
                            && inXmlReader.Depth == elementDepth && inXmlReader.Name == ElementName)
                        {

                            // The target's attributes are copied to detached nodes. ReadInnerXml
                            // then returns its content and moves past its end tag, and the rebuilt
                            // element is written whole. Its inner nodes never reach the switch, so
                            // they add nothing to openElements.
                            if (inXmlReader.HasAttributes)
                            {
                                for (int attIdx = 0; attIdx < inXmlReader.AttributeCount; attIdx++)
                                {
                                    inXmlReader.MoveToAttribute(attIdx);

                                    XmlAttribute att = doc.CreateAttribute(inXmlReader.Name);
                                    att.Value = inXmlReader.Value;
                                    att_tmp.Add(att);
                                }

                                inXmlReader.MoveToElement();
                            }


                            XmlNode element = doc.CreateNode(inXmlReader.NodeType, inXmlReader.Name, "");

                            foreach (XmlAttribute att in att_tmp)
                            {
                                element.Attributes.Append(att);
                            }

                            element.InnerXml = inXmlReader.ReadInnerXml();
                            onNextNode = true;
                            // Cleared so the next target does not inherit these attributes.
                            att_tmp.Clear();
                            element.WriteTo(w);
                            elCount++;
                        }
                        else
                        {
                            // Other nodes are copied one at a time. Whitespace matches no case and
                            // is dropped, and the writer's Indent setting lays out the output
                            // instead.
                            switch (inXmlReader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    w.WriteStartElement(inXmlReader.Name);
                                    if (inXmlReader.HasAttributes)
                                    {
                                        for (int attIdx = 0; attIdx < inXmlReader.AttributeCount; attIdx++)
                                        {
                                            inXmlReader.MoveToAttribute(attIdx);
                                            w.WriteAttributeString(inXmlReader.Name, inXmlReader.Value);
                                        }

                                        inXmlReader.MoveToElement();
                                    }
                                    // an empty element has no end tag node
                                    if (inXmlReader.IsEmptyElement)
                                        w.WriteEndElement();
                                    else
                                        openElements.Add(inXmlReader.Name);
                                    break;

                                case XmlNodeType.Text:
                                    w.WriteString(inXmlReader.Value);
                                    break;

                                case XmlNodeType.CDATA:
                                    w.WriteCData(inXmlReader.Value);
                                    break;

                                case XmlNodeType.ProcessingInstruction:
                                    w.WriteProcessingInstruction(inXmlReader.Name, inXmlReader.Value);
                                    break;

                                case XmlNodeType.Comment:
                                    w.WriteComment(inXmlReader.Value);
                                    break;

                                case XmlNodeType.DocumentType:
                                    w.WriteString("<!DOCTYPE " + inXmlReader.Name + " [" + inXmlReader.Value + "]");
                                    break;

                                case XmlNodeType.EntityReference:
                                    w.WriteEntityRef(inXmlReader.Name);
                                    break;

                                case XmlNodeType.EndElement:
                                    // The writer is null when end tags follow a closed file, since
                                    // they do not open a new one. They are then only popped,
                                    // because Close already wrote them into that file.
                                    w?.WriteEndElement();
                                    openElements.RemoveAt(openElements.Count - 1);
                                    break;

                            }

                        }

                        //close the output file
                        if (elCount == elementsPerFile)
                        {

                            // Close writes end tags for every element still open, so each file is
                            // well formed, while openElements keeps those names for the next file.
                            // Setting w to null lets the next content node create that file.
                            w.Flush();
                            w.Close();
                            w = null;
                            elCount = 0;
                        }

                        inXmlReader.MoveToElement();
                    }

                    // The last file may still be open when the input ends; fileIdx equals the
                    // number of files created.
                    w?.Flush();
                    w?.Close();
                    inXmlReader.Close();

                    _out = String.Format("Succ_{0} files created !", fileIdx);
                }
                catch (Exception ex)
                {
                    // the files are released, and the message is shown as the split's error
                    w?.Close();
                    inXmlReader.Close();
                    // Files already written stay on disk, and the result lacks the Succ_ prefix.
                    _out = ex.Message;
                }
            }


            return _out;
        }

        /// <summary>
        /// Splits into files of a target elements each, reading d, n and e as SplitBaseOnFiles
        /// does. There is no counting pass, and file 1 is created before any target is met, so an
        /// input with no target yields one file that copies the document. Bad arguments or an
        /// unopenable input throw to the caller; later failures return the exception message.
        /// </summary>
        public static string SplitBaseOnElement(string inputPath, string outPath, Dictionary<string, string> arguments, List<App.SplitEncoding> EncodingList)
        {
            int elementDepth = Convert.ToInt32(arguments["d"]);
            string ElementName = arguments["n"];
            int CountElementForFile = Convert.ToInt32(arguments["a"]);


            // create writer object

            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;

            xws.Encoding = EncodingList[Convert.ToInt32(arguments["e"])].Id;

            XmlDocument doc = new XmlDocument();

            string _out = "Succ_";
            GC.Collect();
            int elCount = 0;
            int fileIdx = 1;
            string outTextPath = outPath.Substring(0, outPath.Length - 4);
            using (XmlReader reader = XmlReader.Create(inputPath))
            {
                // Declared outside the try so the catch can close whichever file is open.
                XmlWriter w = null;
                try
                {


                    // write elements preceding target element
                    reader.MoveToContent();

                    w = XmlWriter.Create(String.Format("{0}{1}.xml", outTextPath, fileIdx), xws);

                    List<XmlAttribute> att_tmp = new List<XmlAttribute>();
                    string currentElementName = String.Empty;
                    // the elements open in the output, reopened in each new file
                    List<string> openElements = new List<string>();
                    // ReadInnerXml already leaves the reader on the next node
                    bool onNextNode = false;

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        currentElementName = reader.Name;
                        w.WriteStartElement(currentElementName);
                        openElements.Add(currentElementName);
                        if (reader.HasAttributes)
                        {
                            for (int attIdx = 0; attIdx < reader.AttributeCount; attIdx++)
                            {
                                reader.MoveToAttribute(attIdx);
                                w.WriteAttributeString(reader.Name, reader.Value);
                            }

                            reader.MoveToElement();
                        }
                    }

                    while (onNextNode || reader.Read())
                    {
                        onNextNode = false;
                        // the next file is created once there is more to write into it than end tags
                        if (w == null && WritesContent(reader))
                            w = CreateOutputFile(outTextPath, ++fileIdx, xws, openElements);
                        if (string.IsNullOrEmpty(currentElementName))
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                currentElementName = reader.Name;
                                w.WriteStartElement(currentElementName);
                                if (reader.HasAttributes)
                                {
                                    for (int attIdx = 0; attIdx < reader.AttributeCount; attIdx++)
                                    {
                                        reader.MoveToAttribute(attIdx);
                                        w.WriteAttributeString(reader.Name, reader.Value);
                                    }

                                    reader.MoveToElement();
                                }
                            }
                        }

                        //we have selected an element at choosen depth
                        if (reader.NodeType == XmlNodeType.Element
                            && reader.Depth == elementDepth && reader.Name == ElementName)
                        {

                            if (reader.HasAttributes)
                            {
                                for (int attIdx = 0; attIdx < reader.AttributeCount; attIdx++)
                                {
                                    reader.MoveToAttribute(attIdx);

                                    XmlAttribute att = doc.CreateAttribute(reader.Name);
                                    att.Value = reader.Value;
                                    att_tmp.Add(att);
                                }

                                reader.MoveToElement();
                            }


                            XmlNode element = doc.CreateNode(reader.NodeType, reader.Name, "");

                            foreach (XmlAttribute att in att_tmp)
                            {
                                element.Attributes.Append(att);
                            }

                            element.InnerXml = reader.ReadInnerXml();
                            onNextNode = true;
                            att_tmp.Clear();
                            element.WriteTo(w);
                            elCount++;
                        }
                        else
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    w.WriteStartElement(reader.Name);
                                    if (reader.HasAttributes)
                                    {
                                        for (int attIdx = 0; attIdx < reader.AttributeCount; attIdx++)
                                        {
                                            reader.MoveToAttribute(attIdx);
                                            w.WriteAttributeString(reader.Name, reader.Value);
                                        }

                                        reader.MoveToElement();
                                    }
                                    // an empty element has no end tag node
                                    if (reader.IsEmptyElement)
                                        w.WriteEndElement();
                                    else
                                        openElements.Add(reader.Name);
                                    break;

                                case XmlNodeType.Text:
                                    w.WriteString(reader.Value);
                                    break;

                                case XmlNodeType.CDATA:
                                    w.WriteCData(reader.Value);
                                    break;

                                case XmlNodeType.ProcessingInstruction:
                                    w.WriteProcessingInstruction(reader.Name, reader.Value);
                                    break;

                                case XmlNodeType.Comment:
                                    w.WriteComment(reader.Value);
                                    break;

                                case XmlNodeType.DocumentType:
                                    w.WriteString("<!DOCTYPE " + reader.Name + " [" + reader.Value + "]");
                                    break;

                                case XmlNodeType.EntityReference:
                                    w.WriteEntityRef(reader.Name);
                                    break;

                                case XmlNodeType.EndElement:
                                    w?.WriteEndElement();
                                    openElements.RemoveAt(openElements.Count - 1);
                                    break;
                            }
                        }

                        //close the file 
                        if (elCount == CountElementForFile)
                        {
                            // With a = 4, 10 targets give files of 4, 4 and 2. With 8 targets the
                            // second file closes on the eighth, and only end tags and whitespace
                            // follow, so no third file is opened and 2 files are reported.
                            w.Flush();
                            w.Close();
                            w = null;

                            elCount = 0;
                        }

                        reader.MoveToElement();
                    }

                    w?.Flush();
                    w?.Close();
                    _out = String.Format("Succ_{0} files created !", fileIdx);
                }
                catch (Exception ex)
                {
                    // The using block closes the reader, so only the writer is closed here; files
                    // already written remain.
                    w?.Close();
                    _out = ex.Message;
                }
            }

            return _out;
        }

        /// <summary>
        /// True when the node writes more to an output file than an end tag or whitespace.
        /// </summary>
        private static bool WritesContent(XmlReader reader)
        {
            // Text, comments and processing instructions count as content, so any of them after a
            // closed file opens the next one. End tags and whitespace do not, which keeps a file
            // from holding only closing tags.
            return reader.NodeType != XmlNodeType.EndElement
                && reader.NodeType != XmlNodeType.Whitespace && reader.NodeType != XmlNodeType.SignificantWhitespace;
        }

        /// <summary>
        /// Creates output file fileIdx and starts in it the elements still open in the input.
        /// </summary>
        private static XmlWriter CreateOutputFile(string outTextPath, int fileIdx, XmlWriterSettings xws, List<string> openElements)
        {
            // Reopens each tracked ancestor by name, outermost first, since the list is in opening
            // order. Their attributes are not repeated, so they appear only in the file where the
            // element first opened.
            XmlWriter w = XmlWriter.Create(String.Format("{0}{1}.xml", outTextPath, fileIdx), xws);
            foreach (string openElement in openElements)
                w.WriteStartElement(openElement);
            return w;
        }
    }
}
