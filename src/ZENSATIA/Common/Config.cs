/*
 * Keeps the application's settings in memory as a name/value string map plus LAN and WAN routing
 * lists and DNAT rules, and persists them to config.xml in the data directory. The single instance
 * is created and loaded on first access to Instance; Load parses the file, with retries, into the
 * map and lists, and Save builds a whole new document from them and overwrites the file. A
 * FileSystemWatcher reloads the file when it changes on disk, and Save switches the watcher off
 * around its own write so that the write does not trigger a reload. The params map is read and
 * written under ParamsLock, while the routing and DNAT lists are handed out as live references.
 * MergeConfigFile copies params from a second file into the map, deletes that file and saves.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;

namespace ZENSATIA.Common
{
    /// <summary>
    /// Reads and saves configuration from/to config.xml file. Class is thread safe. Usage:
    ///   - Use Config.Instance.GetParam(x) and Config.Instance.SetParam(x, y) to get/set parameters
    ///   - The GetParam<T> and SetParam<T> functions use TypeConverter class to serialize object to string
    ///   - If parameter is not defined, default value is returned from a wrapper function or from the GetParm function
    ///   - Note that Config.Instance.Load() and Config.Instance.Save() are already called at appropriate times
    /// </summary>
    class Config
    {
        /// <summary>
        /// Guards only the creation of the single instance in Instance; parameter access uses
        /// ParamsLock instead.
        /// </summary>
        private static object lockObject = new object();
        private static Config instance;
        /// <summary>
        /// An empty string means the data directory has not been resolved yet, so ApplicationData
        /// looks it up again on every call until it gets a non-empty path.
        /// </summary>
        private string applicationData = string.Empty;

        // Parameters
        public string[] StartupArgs;

        /// <summary>
        /// Holds every parameter as a raw string; typed getters convert on each read, so nothing
        /// typed is cached.
        /// </summary>
        private Dictionary<string, String> Params;
        /// <summary>
        /// Serializes access to Params across callers and the watcher thread. OnWatcherChanged may
        /// swap the whole dictionary for a saved copy, and it does so while holding this lock.
        /// </summary>
        private object ParamsLock = new object();

        // Routing entries
        private List<RoutingEntry> lanRoutingEntries;
        /// <summary>
        /// Filled by LoadRoutingEntries from entries whose Interface attribute is "WAN"; the same
        /// list object is cleared and refilled on each load.
        /// </summary>
        private List<RoutingEntry> wanRoutingEntries;

        // DNAT Rules
        private List<DNatRule> dNatRules;

        // FileWatcher Event Handling
        private FileSystemWatcher watcher;
        /// <summary>
        /// Raised with no arguments after the watcher has reloaded the file, so handlers must read
        /// the new values from Instance themselves.
        /// </summary>
        internal delegate void ConfigFileChangedHandler();
        internal event ConfigFileChangedHandler ConfigFileChanged;

        /// <summary>
        /// Private so that Instance is the only way to get a Config. The file path and the watcher
        /// both use ApplicationData, so they point at the same directory.
        /// </summary>
        private Config()
        {
            // With a data directory of /data, for example, Path becomes /data/config.xml. Load,
            // Save and the watcher all depend on this value.
            Path = System.IO.Path.Combine(ApplicationData, "config.xml");
            Params = new Dictionary<string, string>();
            lanRoutingEntries = new List<RoutingEntry>(); // empty list
            wanRoutingEntries = new List<RoutingEntry>(); // empty list
            dNatRules = new List<DNatRule>(); // empty list

            // Watches only the file named config.xml in the data directory, not its
            // subdirectories.
            watcher = new FileSystemWatcher(ApplicationData, "config.xml");
            watcher.EnableRaisingEvents = true;
            // The handler runs on a watcher thread, so the reload in OnWatcherChanged can overlap
            // with calls made on other threads.
            watcher.Changed += new FileSystemEventHandler(OnWatcherChanged);
        }

        //
        // Properties
        //

        public static Config Instance
        {
            // Builds the instance and runs Load inside the lock on first use; later calls skip the
            // lock once the field is set.
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null) // if the first test succeeded but the instance was set to null over here
                        {
                            // we are starting the app
                            instance = new Config();
                            // Load returns false on a read or parse failure, and that result is
                            // dropped here, so the instance then starts with whatever the partial
                            // load filled in.
                            instance.Load();
                        }
                    }
                }
                return instance;
            }
        }
        
        public string Path { get; set; }
        public float Version { get; set; }
        
        /// <summary>
        /// Compares by exact, case-sensitive string equality. When StartupArgs was never assigned,
        /// the result is false.
        /// </summary>
        public bool IsStartupArg(string arg)
        {
            if (StartupArgs != null)
            {
                foreach (string a in StartupArgs)
                {
                    if (a == arg)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string ApplicationData
        {
            get
            {
                // Caches the result only when the data path is non-empty. The directory is created
                // on first access if it is missing.
                if (applicationData == string.Empty)
                {
                    string dataBasePath = Runtime.LinuxPath.DataBasePath;
                    if (dataBasePath != string.Empty && !System.IO.Directory.Exists(dataBasePath))
                    {
                        System.IO.Directory.CreateDirectory(dataBasePath);
                    }
                    applicationData = dataBasePath;
                }
                return applicationData;
            }
        }
        public string BasePath
        {
            get
            {
                // Resolves to the directory that holds the entry assembly's file, not the data
                // directory.
                return Utils.GetBasePath();
            }
        }
        //
        // Accessors
        //
        public bool ParamExists(string Name)
        {
            lock (ParamsLock)
            {
                return Params.ContainsKey(Name);
            }
        }
        
        /// <summary>
        /// Returns Default both for a missing name and for a stored value that int.Parse rejects.
        /// For example, "42" gives 42, while "abc" or "" gives Default.
        /// </summary>
        public int GetParamInt(string Name, int Default)
        {
            try
            {
                lock (ParamsLock)
                {
                    if (Params.ContainsKey(Name))
                    {
                        return int.Parse(Params[Name]);
                    }
                }
            }
            catch
            {
            }
            return Default;
        }

        /// <summary>
        /// Returns the stored string as it is, including an empty string. Only a missing name
        /// yields Default.
        /// </summary>
        public string GetParam(string Name, string Default)
        {
            try
            {
                lock (ParamsLock)
                {
                    if (Params.ContainsKey(Name))
                    {
                        return Params[Name];
                    }
                }
            }
            catch
            { }
            return Default;
        }

        /// <summary>
        /// Converts with the TypeConverter for T. If the name is missing or the conversion throws,
        /// the result is default(T); for example, GetParam&lt;int&gt; on "x" gives 0 and
        /// GetParam&lt;string&gt; gives null.
        /// </summary>
        public T GetParam<T>(string Name)
        {
            try
            {
                lock (ParamsLock)
                {
                    if (Params.ContainsKey(Name))
                    {
                        return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(Params[Name]);
                    }
                }
            }
            catch
            { }
            return default(T);
        }

        /// <summary>
        /// Same conversion as the one-argument overload, but a missing name or a failed conversion
        /// yields the supplied Default instead of default(T).
        /// </summary>
        public T GetParam<T>(string Name, T Default)
        {
            try
            {
                lock (ParamsLock)
                {
                    if (Params.ContainsKey(Name))
                    {
                        return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(Params[Name]);
                    }
                }
            }
            catch
            { }
            return Default;
        }
        
        /// <summary>
        /// A null Value removes the name, so a later GetParam returns its default. Any other value,
        /// including an empty string, is stored and replaces an existing entry. The change stays in
        /// memory until Save is called.
        /// </summary>
        public void SetParam(string Name, string Value)
        {
            lock (ParamsLock)
            {
                if (Value == null)
                {
                    if (Params.ContainsKey(Name))
                    {
                        Params.Remove(Name);
                    }
                }
                else
                {
                    Params[Name] = Value;
                }
            }
        }

        /// <summary>
        /// Loads all values from XML file. Returns false when the file could not be read or parsed.
        /// </summary>
        public bool Load()
        {
            try
            {
                // A missing file counts as a successful load and leaves the current values
                // untouched.
                if (File.Exists(Path) == false)
                {
                    return true;
                }

                XmlDocument xml = LoadXmlWithRetry();

                // LoadVersion reads the first /Config/Version element. If that element is absent
                // or not a number, the exception lands in the catch below and Load returns false,
                // after which the params and lists are not read.
                LoadVersion(xml);
                lock (ParamsLock)
                {
                    // Only adds or overwrites names; params already in memory that are not in the
                    // file stay.
                    LoadParams(xml);
                }
                // The routing and DNAT lists are cleared and refilled without any lock, so a
                // reader holding one of these lists can see it empty or half filled during a load.
                LoadRoutingEntries(xml);
                LoadDNatRules(xml);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("An error occured while loading the config");
                Logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves all values to XML file
        /// </summary>
        public void Save()
        {
            // Switches the watcher off first so that writing config.xml does not raise
            // OnWatcherChanged and reload the file just written.
            PreSave();
            try
            {
                XmlDocument xml;
                XmlElement oRoot0;

                xml = new XmlDocument();
                oRoot0 = xml.CreateElement("Config");
                xml.AppendChild(oRoot0);

                // Elements are written in the order Version, Params, LocalRoutingEntries,
                // DNatRules. The routing and DNAT sections are skipped when their lists are empty.
                SaveVersion(xml, oRoot0);
                lock (ParamsLock)
                {
                    SaveParams(xml, oRoot0);
                }
                SaveRoutingEntries(xml, oRoot0);
                SaveDNatRules(xml, oRoot0);

                //Create the XML Declaration, and append it to XML document
                XmlProcessingInstruction xmldecl = xml.CreateProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                // Puts the declaration ahead of the Config root so that it is the first node in
                // the file.
                xml.InsertBefore(xmldecl, xml.ChildNodes[0]);
                
                // Opens with FileMode.Create, which truncates and replaces the whole file. Any
                // content that this class does not itself write is therefore lost.
                SaveXmlWithRetry(xml);
            }
            catch (Exception ex)
            {
                Logger.Error("An error occurred while saving the config");
                Logger.Error(ex);
            }
            // Runs even after a failed write, because the catch above swallows the exception, so
            // the watcher is always switched back on.
            PostSave();
        }

        /// <summary>
        /// Loads the config file, and then merge it with the custom config file, if it exists
        /// </summary>
        public void LoadWithCustomConfigMerge()
        {
            // Load the actual config.xml file first
            Load();

            // Then, update with custom configuration
            string CustomConfigPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), "CustomConfig.xml");
            // When no CustomConfig.xml sits next to config.xml, the values from Load alone stay in
            // effect and nothing is saved.
            if (File.Exists(CustomConfigPath) == false)
            {
                return;
            }
            MergeConfigFile(CustomConfigPath);
        }

        /// <summary>
        /// Merges the configuration file with default config.xml file and then deletes it
        /// </summary>
        /// <param name="configXmlPath">Full path to the configuration file that needs to be merged with default one.</param>
        public void MergeConfigFile(string configXmlPath)
        {
            try
            {
                XmlDocument customConfig = new XmlDocument();
                // No external resolver is set, so external DTDs and entities referenced by the
                // custom file are not fetched while it is parsed.
                customConfig.XmlResolver = null;
                customConfig.Load(configXmlPath);

                Dictionary<string, string> CustomParams = new Dictionary<string, string>();
                // Reads the custom params into a separate map first, so a parse failure leaves
                // Params unchanged.
                LoadParams(customConfig, CustomParams);

                // Perform backward compatibility check
                if (CustomParams.ContainsKey("ServerAddress") && !CustomParams.ContainsKey("ServerAddress2"))
                {
                    // Copies the old key into the new one only when the custom file lacks the new
                    // one. For example, ServerAddress="x" with no ServerAddress2 yields both keys
                    // set to "x".
                    CustomParams["ServerAddress2"] = CustomParams["ServerAddress"];
                }

                lock (ParamsLock)
                {
                    // Custom values overwrite params of the same name. Names present only in
                    // Params are kept.
                    foreach (KeyValuePair<string, string> e in CustomParams)
                    {
                        Params[e.Key] = e.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An error occurred while merging custom config xml");
                Logger.Error(ex);
            }
            finally
            {
                // Runs even when parsing failed, so the custom file is deleted either way and Save
                // then writes the current params to config.xml.
                File.Delete(configXmlPath);

                // Default config will be saved with the merged values. Custom config will be deleted.
                this.Save();
            }
        }

        /// <summary>
        /// Prepare to save configuration values.
        /// </summary>
        private void PreSave()
        {
            // Disable watching of config.xml changes (due to saving by itself).
            watcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Completed operation of saving configuration values.
        /// </summary>
        private void PostSave()
        {
            // Enable watching of config.xml changes.
            watcher.EnableRaisingEvents = true;
        }

        private void LoadVersion(XmlDocument xml)
        {
            XmlNodeList cfgValue = xml.SelectNodes("/Config/Version");
            // Uses the invariant culture so that "1.0" parses as 1.0 whatever the machine's
            // decimal separator is.
            Version = float.Parse(cfgValue[0].InnerText, CultureInfo.InvariantCulture.NumberFormat);
        }

        private void SaveVersion(XmlDocument oXMLDOM, XmlElement oRoot0)
        {
            XmlElement oRoot;
            oRoot = oXMLDOM.CreateElement("Version");
            // Always writes "1.0", whatever value the Version property holds.
            oRoot.InnerText = "1.0";
            oRoot0.AppendChild(oRoot);
        }

        private void LoadParams(XmlDocument xml)
        {
            // Writes straight into the shared Params map; the caller in Load holds ParamsLock
            // around this call.
            LoadParams(xml, Params);
        }

        private void LoadParams(XmlDocument xml, Dictionary<string, string> paramsMap)
        {
            // Handles any number of Params sections. Only Param element children are read, each
            // needs both a Name and a Value attribute, and a later duplicate name overwrites an
            // earlier one.
            XmlNodeList paramsList = xml.SelectNodes("/Config/Params");
            foreach (XmlNode paramsParent in paramsList)
            {
                foreach (XmlNode paramChild in paramsParent.ChildNodes)
                {
                    if (paramChild is XmlElement && paramChild.Name == "Param")
                    {
                        string Name = paramChild.Attributes["Name"].InnerText;
                        string Value = paramChild.Attributes["Value"].InnerText;
                        paramsMap[Name] = Value;
                    }
                }
            }
        }

        /// <summary>
        /// Iterates Params directly, so the caller in Save holds ParamsLock to keep the map from
        /// changing during the loop.
        /// </summary>
        private void SaveParams(XmlDocument xml, XmlElement parentElement)
        {
            XmlElement oRoot;
            XmlElement oParams;
            XmlAttribute oItem;

            oParams = xml.CreateElement("Params");
            parentElement.AppendChild(oParams);

            foreach (string Name in Params.Keys)
            {
                oRoot = xml.CreateElement("Param");
                oParams.AppendChild(oRoot);
                oItem = xml.CreateAttribute("Name");
                oItem.InnerText = Name;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("Value");
                oItem.InnerText = Params[Name];
                oRoot.SetAttributeNode(oItem);
            }
        }

        private void SaveXmlWithRetry(XmlDocument oXMLDOM)
        {
            // Makes up to four attempts, waiting 100, 200 and 300 ms between them. The fourth
            // failure rethrows, and Save catches and logs it.
            for (int i = 0; i < 4; i++)
            {
                try
                {
                    // Write through, avoids caching
                    using (FileStream fs = new FileStream(Path, FileMode.Create, FileAccess.Write, FileShare.None, 2048, FileOptions.WriteThrough))
                    {
                        oXMLDOM.Save(fs);
                        break;
                    }
                }
                catch
                {
                    if (i < 3)
                    {
                        System.Threading.Thread.Sleep(100 * (i + 1));
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        private XmlDocument LoadXmlWithRetry()
        {
            for (int i = 0; i < 4; i++)
            {
                try
                {
                    // Also opens with FileShare.None, so a concurrent writer or reader makes this
                    // attempt throw and retry after a short wait.
                    using (FileStream fs = System.IO.File.Open(Path, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        XmlDocument xml = new XmlDocument();
                        // No resolver is set, so external entities and DTDs referenced in
                        // config.xml are not fetched.
                        xml.XmlResolver = null;
                        xml.Load(fs);
                        return xml;
                    }
                }
                catch
                {
                    if (i < 3)
                    {
                        System.Threading.Thread.Sleep(100 * (i + 1));
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            return null;
        }

        private void LoadRoutingEntries(XmlDocument xml)
        {
            // Clears both lists in place, so references already handed out by the getters see the
            // reloaded content.
            lanRoutingEntries.Clear();
            wanRoutingEntries.Clear();

            XmlNodeList localEntries = xml.SelectNodes("/Config/LocalRoutingEntries");
            foreach (XmlNode localParent in localEntries)
            {
                // Every child node is treated as an entry whatever its element name. A child
                // without the Interface, IPAddress or SubnetMask attributes throws, and Load then
                // returns false.
                foreach (XmlNode localChild in localParent.ChildNodes)
                {
                    string _if = localChild.Attributes["Interface"].InnerText;
                    RoutingEntry entry = new RoutingEntry();
                    entry.IP = localChild.Attributes["IPAddress"].InnerText;
                    entry.SubnetMask = localChild.Attributes["SubnetMask"].InnerText;
                    // Matching is exact and case-sensitive; an entry whose Interface is, for
                    // example, "lan" or "DMZ" is read and then dropped.
                    if (_if == "LAN")
                        lanRoutingEntries.Add(entry);
                    else if (_if == "WAN")
                        wanRoutingEntries.Add(entry);
                }
            }
        }

        private void SaveRoutingEntries(XmlDocument xml, XmlElement parentElement)
        {
            // When both lists are empty, no LocalRoutingEntries element is written at all, and a
            // later load then yields two empty lists.
            if (wanRoutingEntries.Count > 0 || lanRoutingEntries.Count > 0)
            {
                XmlElement localElement;

                localElement = xml.CreateElement("LocalRoutingEntries");
                parentElement.AppendChild(localElement);

                // WAN entries are written before LAN entries inside the same section; the
                // Interface attribute is what sorts them back into lists on load.
                this.SaveRoutingEntries(xml, localElement, wanRoutingEntries, "WAN");
                this.SaveRoutingEntries(xml, localElement, lanRoutingEntries, "LAN");
            }
        }

        private void SaveRoutingEntries(XmlDocument xml, XmlElement parentElement, List<RoutingEntry> entries, string interfaceName)
        {
            // The IP and SubnetMask strings are written exactly as stored, with no validation.
            foreach (RoutingEntry New in entries)
            {
                XmlElement oRoot;
                XmlAttribute oItem;

                oRoot = xml.CreateElement("Entry");
                oItem = xml.CreateAttribute("Interface");
                oItem.InnerText = interfaceName;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("IPAddress");
                oItem.InnerText = New.IP;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("SubnetMask");
                oItem.InnerText = New.SubnetMask;
                oRoot.SetAttributeNode(oItem);

                parentElement.AppendChild(oRoot);
            }
        }

        //
        // New Methods
        //

        private void LoadDNatRules(XmlDocument xml)
        {
            // The list is cleared in place before reading, so a file without a DNatRules section
            // leaves it empty after a load.
            dNatRules.Clear();
            XmlNodeList toWxeDNatRules = xml.SelectNodes("/Config/DNatRules");
            foreach (XmlNode toWxeParent in toWxeDNatRules)
            {
                foreach (XmlNode toWxeChild in toWxeParent.ChildNodes)
                {
                    string Name = toWxeChild.Attributes["Name"].InnerText;
                    string ExternalAdapter = toWxeChild.Attributes["ExternalAdapter"].InnerText;
                    // The text is parsed as a signed int and then cast to uint; for example,
                    // "8080" becomes 8080. Text that is not an integer throws, and Load returns
                    // false.
                    uint ExternalPort = (uint)int.Parse(toWxeChild.Attributes["ExternalPort"].InnerText);
                    string Protocol = toWxeChild.Attributes["Protocol"].InnerText;
                    string InternalAdapter = toWxeChild.Attributes["InternalAdapter"].InnerText;
                    string InternalIp = toWxeChild.Attributes["InternalIp"].InnerText;
                    uint InternalPort = (uint)int.Parse(toWxeChild.Attributes["InternalPort"].InnerText);

                    bool TranslateSource = false;
                    // The attribute is optional and defaults to false when absent. "1" gives true,
                    // any other integer such as "0" or "2" gives false, and non-numeric text
                    // throws.
                    XmlAttribute ts = toWxeChild.Attributes["TranslateSource"];
                    if (ts != null)
                        TranslateSource = (int.Parse(ts.InnerText) == 1);

                    bool Enable = false;
                    XmlAttribute en = toWxeChild.Attributes["Enable"];
                    // Same rule as TranslateSource: an absent Enable attribute leaves the rule
                    // disabled.
                    if (en != null)
                        Enable = (int.Parse(en.InnerText) == 1);

                    dNatRules.Add(new DNatRule()
                    {
                        Name = Name,
                        ExternalAdapter = ExternalAdapter,
                        ExternalPort = ExternalPort,
                        Protocol = Protocol,
                        InternalAdapter = InternalAdapter,
                        InternalIp = InternalIp,
                        InternalPort = InternalPort,
                        TranslateSource = TranslateSource,
                        Enable = Enable
                    });
                }
            }
        }

        private void SaveDNatRules(XmlDocument xml, XmlElement parentElement)
        {
            // An empty list writes no DNatRules element, which loads back as an empty list.
            if (dNatRules.Count == 0)
            {
                return;
            }
            XmlElement dNatRuleElement = xml.CreateElement("DNatRules");
            parentElement.AppendChild(dNatRuleElement);
            foreach (DNatRule New in dNatRules)
            {
                XmlElement oRoot;
                XmlAttribute oItem;

                oRoot = xml.CreateElement("DNatRule");
                oItem = xml.CreateAttribute("Name");
                oItem.InnerText = New.Name;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("ExternalAdapter");
                oItem.InnerText = New.ExternalAdapter;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("ExternalPort");
                oItem.InnerText = New.ExternalPort.ToString();
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("Protocol");
                oItem.InnerText = New.Protocol.ToString();
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("InternalAdapter");
                oItem.InnerText = New.InternalAdapter;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("InternalIp");
                oItem.InnerText = New.InternalIp;
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("InternalPort");
                oItem.InnerText = New.InternalPort.ToString();
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("TranslateSource");
                // Booleans are stored as "1" and "0", which is the form LoadDNatRules expects.
                oItem.InnerText = New.TranslateSource ? "1" : "0";
                oRoot.SetAttributeNode(oItem);
                oItem = xml.CreateAttribute("Enable");
                oItem.InnerText = New.Enable ? "1" : "0";
                oRoot.SetAttributeNode(oItem);

                dNatRuleElement.AppendChild(oRoot);
            }
        }

        /// <summary>
        /// Returns the list object held by this instance, not a copy. Changes made through it are
        /// written by the next Save, and the next Load clears it.
        /// </summary>
        public List<RoutingEntry> GetLanRoutingEntries()
        {
            return lanRoutingEntries;
        }

        public List<RoutingEntry> GetWanRoutingEntries()
        {
            return wanRoutingEntries;
        }

        /// <summary>
        /// Returns the live list. Because DNatRule is a struct, changing a rule means assigning a
        /// modified copy back to its index.
        /// </summary>
        public List<DNatRule> GetDNatRules()
        {
            return dNatRules;
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            this.Load();
        }

        /// <summary>
        /// When configuration has changed, load in the changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWatcherChanged(object sender, FileSystemEventArgs e)
        {
            // Params are cleared so that keys deleted from the file disappear, because Load only
            // adds and overwrites. If the load fails, the previous params are put back.
            Dictionary<string, string> previous;
            // Takes a snapshot of the params before clearing, so a failed reload can restore it.
            lock (ParamsLock)
            {
                previous = new Dictionary<string, string>(this.Params);
                this.Params.Clear();
            }
            // Load reports success when config.xml is missing, so in that case Params stays empty
            // after the clear.
            if (!this.Load())
            {
                lock (ParamsLock)
                {
                    // Replaces the dictionary object itself rather than refilling it; this is done
                    // under the lock, like every other access to Params.
                    this.Params = previous;
                }
            }
            // Reapplies the log level after every reload, falling back to "Info" when the
            // parameter is absent.
            string loglevel = this.GetParam("LogLevel", "Info");
            Logger.SetLogVerbosityLevel(loglevel);
            
            // Copies the event into a local first, so a handler removed between the null check and
            // the call cannot cause a null invocation.
            ConfigFileChangedHandler func = ConfigFileChanged;
            if ( func != null )
                func();
        }

        /// <summary>
        /// Global Definitions
        /// </summary>
        internal struct RoutingEntry
        {
            /// <summary>
            /// Stored as text exactly as read from or written to the file; nothing here checks the
            /// format.
            /// </summary>
            public string IP;
            public string SubnetMask;
        }

        internal struct DNatRule
        {
            public string Name;
            public string ExternalAdapter;
            /// <summary>
            /// Read from the file as a signed int and cast to uint; written back with ToString.
            /// </summary>
            public uint ExternalPort;
            public string Protocol;
            public string InternalAdapter;
            public string InternalIp;
            public uint InternalPort;
            public bool TranslateSource;
            public bool Enable;
        }
    }
}
