/*
 * Finds a value named the eidep, queues usage reports under it in the local data store, and later
 * sends the queued reports to the server in one batch. The eidep comes from the installer name in
 * the setup-info file when one is there, and is then saved as a variable; otherwise the saved
 * variable is used. AppRun adds a report only when an eidep exists. SendReportsToSever records the
 * outcome of each report it sends.
 */
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Extensions;
using CefSharp.Wpf.Example.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Helpers
{
    class Melveren
    {
        readonly IDataService _dataService;
        string _melverenEidep;
        /// <summary>
        /// Read once and kept. An empty result is kept too, so later reads don't recompute it,
        /// while a null result is computed again on the next read.
        /// </summary>
        public string MelverenEidep { get { return _melverenEidep ?? (_melverenEidep = getEidep()); } }
        

        public Melveren(IDataService dataService)
        {
            _dataService = dataService;
        }

        string getEidepFromSetupFileName()
        {
            string melverenEidep = string.Empty;
            string fileSetupInfo = Paths.FileInitializeSetupInfo;
            if (File.Exists(fileSetupInfo))
            {
                string jsonString = File.ReadAllText(fileSetupInfo);
                dynamic jsonObj;
                try
                {
                    // Unreadable JSON gives an empty eidep rather than an error.
                    jsonObj = JObject.Parse(jsonString);
                }
                catch
                {
                    return melverenEidep;
                }
                string fileName = (string)jsonObj.fileName;
                // The pattern takes the text between the first dot and the last .exe. For example,
                // "setup.ab12.exe" yields "ab12", while "setup.exe" fails to match, and the failed
                // group gives an empty string.
                Regex regex = new Regex(@"\.(.*).exe");
                melverenEidep = regex.Match(fileName).Groups[1].ToString();
                melverenEidep = melverenEidep.RemoveOtherThanAlphaNumeric();
            }

            return melverenEidep;
        }

        public void AppRun()
        {
            if (string.IsNullOrEmpty(MelverenEidep))
            {
                return;
            }

            // Only this action is queued. The report is written locally and sent later by
            // SendReportsToSever.
            MelverenAction melverenAction = MelverenAction.FIRST_RUN_FREE_VERSION;
            string actionName = Enum.GetName(typeof(MelverenAction), melverenAction);
            string actionDetails = AppVer.ApplicationVersion;
            AddServerMelverenReport(MelverenEidep, actionName, actionDetails);
        }

        string getEidep()
        {
            string variableName = Enum.GetName(typeof(VariableSymbol), VariableSymbol.MelverenEidep);
            string returnEidep = string.Empty;
            string eidepFromFileName = getEidepFromSetupFileName();
            Variable variableEidep = _dataService.GetVariable(variableName);
            string variableEidepValue = variableEidep!=null ? variableEidep.Value : string.Empty;
            // The installer name wins. For example, a file value of abc with a stored xyz rewrites
            // the variable to abc and returns abc; with no file value, the stored one is used, or
            // empty if none is stored.
            if (string.IsNullOrEmpty(eidepFromFileName))
            {
                returnEidep = variableEidepValue;
            }
            else
            {
                if (eidepFromFileName!= variableEidepValue)
                {
                    _dataService.AddOrUpdateVariable(variableName, eidepFromFileName);
                }
                returnEidep = eidepFromFileName;
            }

            return returnEidep;
        }

        void AddServerMelverenReport(string eidep, string actionName, string actionDetails)
        {
            ServerMelverenReport serverMelverenReport = new ServerMelverenReport();
            serverMelverenReport.CreateDate = DateTime.Now;
            serverMelverenReport.Eidep = eidep;
            serverMelverenReport.ActionName = actionName;
            serverMelverenReport.ActionDetails = actionDetails;
            serverMelverenReport.IsActive = true;
            // New reports start as not sent, which is the state the send step later overwrites.
            serverMelverenReport.ServerReportSendStatus = (long)ServerReportSendStatus.NotSended;

            _dataService.AddEntity<ServerMelverenReport>(serverMelverenReport);
        }

        public async void SendReportsToSever()
        {
            var repostsToSend = _dataService.GetServerMelverenReportsToSend();
            int repostsToSendCount = repostsToSend.Count();
            if (repostsToSendCount > 0)
            {
                // All pending reports go in one request, so they all get the same outcome.
                ServerMelverenReportResult serverMelverenReportResult = await ServerMelverenReportSender.Send(repostsToSend.ToArray());
                foreach (ServerMelverenReport serverMelverenReport in repostsToSend)
                {
                    serverMelverenReport.SendDate = DateTime.Now;
                    if (serverMelverenReportResult.IsConnectionSuccess)
                    {
                        // Success needs the server's OK count to equal the number sent. For
                        // example, 3 sent with a DataOKCount of 2, or no data result at all, marks
                        // all three as a data error.
                        if (serverMelverenReportResult.ServerMelverenReportDataResult != null && serverMelverenReportResult.ServerMelverenReportDataResult.DataOKCount == repostsToSendCount)
                        {
                            serverMelverenReport.ServerReportSendStatus = (long)ServerReportSendStatus.SendedProperly;
                        }
                        else
                        {
                            serverMelverenReport.ServerReportSendStatus = (long)ServerReportSendStatus.SendedButDataError;
                        }
                    }
                    else
                    {
                        serverMelverenReport.ServerReportSendStatus = (long)ServerReportSendStatus.SendedButConnectionError;
                        serverMelverenReport.SendError = serverMelverenReportResult.ConnectionError;
                    }
                    _dataService.UpdateEntity<ServerMelverenReport>(serverMelverenReport);
                }

            }
        }
    }
}
