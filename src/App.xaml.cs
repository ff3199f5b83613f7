/*
 * Turns command-line arguments into a split job over an XML file. OnStartup builds a table of
 * named text encodings and a key-to-value dictionary of options, and hands both to ExecSplitter.
 * On the desktop the options come as "/k=value" pairs; when the app runs packaged they come as
 * positional fields. ExecSplitter checks each option and probes that the output path can be
 * written. It then scans the input with an XmlReader for the element to split on, runs
 * CommonFuncs.SplitBaseOnElement or SplitBaseOnFiles on a pool thread, and shows the result in a
 * message box. With no arguments, only the package check and the add-on loading in the constructor
 * take place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Wpf.Utility;

namespace Wpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Pairs an Encoding object with the name the split options use for it; OnStartup fills
        /// EncodingList with six of these.
        /// </summary>
        public class SplitEncoding
        {
            public Encoding Id { get; set; }
            public string Encoding { get; set; }
        }

        /// <summary>
        /// Filled by OnStartup only when arguments are given, and passed unchanged to whichever
        /// split function runs.
        /// </summary>
        private static readonly List<SplitEncoding> EncodingList = new List<SplitEncoding>();
        /// <summary>
        /// Stores the package helper and its answer in Env before any startup code runs; OnStartup
        /// asks the helper again rather than reading Env.IsRunningAsUwp.
        /// </summary>
        public App()
        {
            Env.DBHelper = new DesktopBridge.Helpers();
            Env.IsRunningAsUwp = Env.DBHelper.IsRunningAsUwp();
            if (Env.IsRunningAsUwp)
            {
                // InitInApp is async void, so the constructor does not wait for the add-on list
                // and startup goes on while it loads.
                InitInApp();
            }
        }

        private async void InitInApp()
        {
            Env.inAppPurchase = new InAppPurchase();
            await Env.inAppPurchase.InitializeAddOnsList();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Without arguments the app starts normally and no split runs.
            if (e.Args.Length > 0)
            {
                Dictionary<string, string> Arguments = new Dictionary<string, string>();
                EncodingList.Add(new SplitEncoding() { Id = Encoding.ASCII, Encoding = "ASCII" });
                EncodingList.Add(new SplitEncoding() { Id = Encoding.Default, Encoding = "Default" });
                EncodingList.Add(new SplitEncoding() { Id = Encoding.Unicode, Encoding = "Unicode" });
                EncodingList.Add(new SplitEncoding() { Id = Encoding.UTF32, Encoding = "UTF-32" });
                EncodingList.Add(new SplitEncoding() { Id = Encoding.UTF7, Encoding = "UTF-7" });
                EncodingList.Add(new SplitEncoding() { Id = Encoding.UTF8, Encoding = "UTF-8" });
                // Desktop runs use named arguments in any order; packaged runs use positional
                // ones, where the position alone gives each value its key.
                if (!Env.DBHelper.IsRunningAsUwp())
                {
                    
                    // Desktop form: each argument looks like "/i=C:\a.xml". An argument without
                    // exactly one '=', or with a key part shorter than two characters, is dropped,
                    // so a value that itself contains '=' is lost.
                    foreach (string item in e.Args)
                    {
                        var keyAndValue = item.Split('=');
                        if (keyAndValue.Length == 2 && keyAndValue[0].Length > 1)
                        {
                            // Only the character after the first one becomes the key, so
                            // "/input=x" gives "i". A repeated key takes the last value.
                            Arguments[keyAndValue[0].Substring(1, 1)] = keyAndValue[1]; // Get only key, not "/"
                        }
                    }

                    // Called even when no argument passed the filter; ExecSplitter returns at once
                    // for an empty dictionary.
                    ExecSplitter(Arguments, EncodingList);

                }
                else
                {
                    int cntArgs = e.Args.Length;
                    switch (cntArgs)
                    {
                        case 1: // Only one
                            // The whole job arrives as one string: its first character is dropped
                            // and the rest is split on '>'. For example
                            // "#in.xml>out>1>50>2>row>UTF-8" gives seven fields, read as i, o, m,
                            // a, d, n, e.
                            string[] fields = e.Args[0].Trim().Substring(1).Split('>');
                            if (fields.Length == 7 || fields.Length == 8)
                            {
                                // Seven fields carry an element count in "a"; eight carry a file
                                // count in "f" plus a "b" value. The number of fields, not m,
                                // picks the layout, so a mismatch between them is reported later
                                // by ExecSplitter's checks.
                                if (fields.Length == 7)
                                {
                                    Arguments.Add("i", fields[0]);
                                    Arguments.Add("o", fields[1]);
                                    Arguments.Add("m", fields[2]);
                                    Arguments.Add("a", fields[3]);
                                    Arguments.Add("d", fields[4]);
                                    Arguments.Add("n", fields[5]);
                                    Arguments.Add("e", fields[6]);
                                }
                                else
                                {
                                    Arguments.Add("i", fields[0]);
                                    Arguments.Add("o", fields[1]);
                                    Arguments.Add("m", fields[2]);
                                    Arguments.Add("f", fields[3]);
                                    Arguments.Add("d", fields[4]);
                                    Arguments.Add("n", fields[5]);
                                    Arguments.Add("b", fields[6]);
                                    Arguments.Add("e", fields[7]);
                                }
                                ExecSplitter(Arguments, EncodingList);
                            }
                            else
                                MessageBox.Show("Your input parameter invalid");
                            break;
                        // Same two layouts as the single-string form, but each field is already a
                        // separate argument.
                        case 7: // Have 7 arguments
                        case 8: // Have 8 arguments
                            // In Uwp
                            // Prepare data
                            if (cntArgs == 7)
                            {
                                Arguments.Add("i", e.Args[0]);
                                Arguments.Add("o", e.Args[1]);
                                Arguments.Add("m", e.Args[2]);
                                Arguments.Add("a", e.Args[3]);
                                Arguments.Add("d", e.Args[4]);
                                Arguments.Add("n", e.Args[5]);
                                Arguments.Add("e", e.Args[6]);
                            }
                            else
                            {
                                Arguments.Add("i", e.Args[0]);
                                Arguments.Add("o", e.Args[1]);
                                Arguments.Add("m", e.Args[2]);
                                Arguments.Add("f", e.Args[3]);
                                Arguments.Add("d", e.Args[4]);
                                Arguments.Add("n", e.Args[5]);
                                Arguments.Add("b", e.Args[6]);
                                Arguments.Add("e", e.Args[7]);
                            }
                            ExecSplitter(Arguments, EncodingList);
                            break;
                        // Any other count, such as 2 or 6 arguments, is rejected without running a
                        // split.
                        default:
                            MessageBox.Show("Your input parameter invalid");
                            break;
                    }
                   
                }
            }
            // ExecSplitter runs synchronously up to its first await, so its checks, the XML scan
            // and their message boxes all come before this line. The split itself may still be
            // running after startup completes.
            base.OnStartup(e);

        }

        /// <summary>
        /// Validates the arguments, checks that the split element exists, then runs the split on a
        /// pool thread. hasError is set to true when any check fails, and that stops the run.
        /// </summary>
        private async void ExecSplitter(Dictionary<string, string> arguments, List<SplitEncoding> EncodingList)
        {
            if (arguments.Count <= 0)
                return;

            bool hasError = false;
            // The checks form an else-if chain. Only the first failing one is reported, and each
            // later check can rely on the earlier ones, for example reading arguments["m"] once
            // its key is known to exist.
            if (!(arguments.ContainsKey("i") && arguments.ContainsKey("o") && arguments.ContainsKey("m")
                    && arguments.ContainsKey("d") && arguments.ContainsKey("n") && arguments.ContainsKey("e")))
            {
                MessageBox.Show("Input parameters are invalid.");
                hasError = true;

            }
            else if (string.IsNullOrEmpty(arguments["i"]))
            {
                MessageBox.Show("Please enter input path.");
                hasError = true;
            }
            else if (!File.Exists(arguments["i"]))
            {
                MessageBox.Show("File input is not exists.");
                hasError = true;
            }
            else if (string.IsNullOrEmpty(arguments["o"]))
            {
                MessageBox.Show("Please enter path to save files splited.");
                hasError = true;
            }
            else if (string.IsNullOrEmpty(arguments["m"]) || (arguments["m"] != "0" && arguments["m"] != "1"))
            {
                MessageBox.Show("Please enter method to split:\n1: split base on element number.\n0: Split base on files number.");
                hasError = true;
            }
            else if ((arguments["m"] == "1") && (!(arguments.ContainsKey("a") && !string.IsNullOrEmpty(arguments["a"]) && Regex.IsMatch(arguments["a"], @"^[0-9]+$")
                    && Convert.ToInt32(arguments["a"]) > 1)))
            {
                // With m = "1", "a" must be all digits and above 1: "2" passes, while "1", "-5"
                // and "10x" fail. The regex runs before Convert.ToInt32, so only digit strings are
                // converted.
                MessageBox.Show("Please enter the number element to split. Must be a numeric and greater than 1");
                hasError = true;
            }
            else if ((arguments["m"] == "0") && (!(arguments.ContainsKey("f") && !string.IsNullOrEmpty(arguments["f"]) && Regex.IsMatch(arguments["f"], @"^[0-9]+$")
                    && Convert.ToInt32(arguments["f"]) > 1)))
            {
                // With m = "0" the same rule applies to "f" instead; the other count key is not
                // checked.
                MessageBox.Show("Please enter the number files to split; The number files is greater then 1.");
                hasError = true;
            }
            else if (!(!string.IsNullOrEmpty(arguments["d"]) && Regex.IsMatch(arguments["d"], @"^[0-9]+$")
                    && Convert.ToInt32(arguments["d"]) > 0))
            {
                // The depth must be a positive integer, because the scan below never tests the
                // root element at depth 0.
                MessageBox.Show("Please enter depth element to split; Depth number is greater then 0.");
                hasError = true;
            }
            else
            {
                // The output path is probed by creating a small file there and then deleting it.
                // Any exception from File.Create, Write or Delete, such as a missing folder, is
                // shown and stops the run.
                try
                {// check can create file
                    using (FileStream fs = File.Create(arguments["o"]))
                    {
                        byte[] info = new UTF8Encoding(true).GetBytes("This is some text in the file.");
                        fs.Write(info, 0, info.Length);
                    }
                    // file was created so Delete it
                    File.Delete(arguments["o"]);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    hasError = true;
                }
            }

            if (hasError)
                return;

            // These values are read only after every check passed, so Convert.ToInt32 meets a
            // digit-only string here.
            string ElmName = arguments["n"];
            int ElmDepth = Convert.ToInt32(arguments["d"]);
            bool elementFound = false;
            if (!hasError)
            {
                XmlReader _reader = XmlReader.Create(arguments["i"]);
             
                try
                {
                    // MoveToContent stops on the root element and the first Read moves past it, so
                    // matching starts with nodes below the root.
                    _reader.MoveToContent();
                    // The loop ends at the first matching element.
                    while (_reader.Read() && !elementFound)
                    {
                        // With no name given, the first element at the requested depth supplies
                        // it. For example, with n empty, d = 1 and a root holding <row> elements,
                        // ElmName becomes "row".
                        if (string.IsNullOrEmpty(ElmName) &&
                                _reader.NodeType == XmlNodeType.Element && _reader.Depth == ElmDepth)
                        {
                            ElmName = _reader.Name;
                            elementFound = true;
                        }
                        else if (!string.IsNullOrEmpty(ElmName) &&
                                _reader.NodeType == XmlNodeType.Element && _reader.Depth == ElmDepth && _reader.Name == ElmName)
                        {
                            // With a name given, an element matches only if both its name and its
                            // depth agree; a same-named element at another depth is passed over.
                            elementFound = true;
                        }

                        _reader.MoveToElement();
                    }
                }
                catch (Exception e)
                {
                    // Malformed XML ends the scan here; the message is shown and the split is
                    // skipped.
                    MessageBox.Show(e.Message);
                    hasError = true;
                }
                // Closed after both a completed scan and a caught error, so the input file is
                // released before the split runs.
                _reader.Close();
            }       // end hasError

            // A completed scan without a match reports the name and depth it looked for; a parse
            // error was already shown above.
            if (!elementFound && !hasError)   // Not found node on xml feed
            {
                MessageBox.Show(string.Format("Can not found node name = {0} at depth = {1}", ElmName, ElmDepth));

            } else if(!hasError) {

                // the split reads the name from n, also when it was found here
                arguments["n"] = ElmName;
                // Split base on element or files
                var slowTask = Task<string>.Factory.StartNew(() => arguments["m"] == "1" ? CommonFuncs.SplitBaseOnElement(arguments["i"], arguments["o"], arguments, EncodingList)
                            : CommonFuncs.SplitBaseOnFiles(arguments["i"], arguments["o"], arguments, EncodingList));

                // Awaiting the task doesn't block the task's thread, so the UI's thread can continue to run while the task is still doing it's work.
                await slowTask;
                // This line won't execute until slowTask has finished.
                // It will also have the result of the task in res.
                // if success return path to save
                string res = slowTask.Result;
                // The split functions report success by starting their string with "Succ_"; any
                // other string is shown as an error.
                if (!res.StartsWith("Succ_"))
                {
                    MessageBox.Show("Error: " + res);
                }
                else
                {
                    // Drops the five-character prefix, so "Succ_Done" shows "Done".
                    MessageBox.Show(res.Substring(5));

                }
            }
           
        }
    }
}
