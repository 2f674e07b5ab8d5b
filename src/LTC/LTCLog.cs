/*
 * Keeps a text log per sensor and calibration ID on the robot controller and shows it in a pendant
 * form with a post list, a detail view and a type filter. Every access copies the controller file
 * HOME/LTC/LTC__<sensor>_<id>.log to one local temp path and works on that copy with stream
 * readers and writers. For writes, the finished copy is uploaded back. The file holds a few header
 * lines, a marker line, a column line and then one tab-separated, space-padded post per line, with
 * the newest post first. The static methods CreateLogFile, WriteLog, GetAllCalibrations and
 * DeleteLogFile serve callers without a form. RefreshList fills the list from the downloaded copy,
 * and ShowSelectedLogPost later reads that same copy, so the detail view depends on the last
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Resources;

using System.IO;
using System.Globalization;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Taf.Base;

namespace DRAVEVIO.Robotics.Processes.LTC
{


    /// <summary>
    /// Form that lists the posts of one sensor and calibration ID, and also holds the static
    /// helpers that create, extend, read and delete such logs.
    /// </summary>
    public class LTCLog : TpsForm
    {
        // Line in the log file after which the column line and the log posts follow
        private const string _startOfLogMessages = "log messages";

        // Controlls
        private MenuItem _showMenuItem;
        private MenuItem _closeMenuItem;
        private MenuItem _filterMenuItem;
        private MenuItem _filterAllMenuItem;
        private MenuItem _filterCalibrationsMenuItem;
        private ListView _logListView;
        private TpsLabel _filterTitleTpsLabel;
        private TpsLabel _filterTpsLabel;
        private MenuItem _filterVerificationsMenuItem;
        private ColumnHeader _titleColumnHeader;
        private ColumnHeader _dateAndTimeColumnHeader;
        private TextBox _logTextTextBox;

        ///<summary>Maximum number of log messages in one log file (for each robot). </summary>
        public static int MAX_NUMBER_OF_POSTS_IN_LOG = 100;

        /// <summary>
        /// Backing field of CurrentFilter; set it through the property so the label and the list
        /// stay in step.
        /// </summary>
        private FilterType _filterType;

        // Is detailed view of log post activated
        private bool _detailsViewOpen = false;

        // Index of item marked in log list view
        private int _indexOfMarkedListItem = -1;

        // Temp controller object for FS access
        private Controller _ctrl = null;

        /// <summary>
        /// Local working copy shared by every method here, static and instance. Each method deletes
        /// it before downloading, and WriteLog also uses this name with .old and .new added.
        /// </summary>
        private static string TMP_LOG_FILE_PATH = "/Temp/LTC__tmplog.log";

        // The columns in a log file
        // Obs, contains 'SeqNo' and 'TypeCode' i.e. the columns are separated by a TAB character
        // since this is very (very) important when processing the log.
        public static readonly string[] COLUMNS = { "SeqNo", "TypeCode", "TypeName", "Title", "Date", "Status", "NumberOfMeasurements", "DesiredPrecision", "Precision", "Opt TCP Stand Off", "LookAhead", "Pose", "SensorTool" };
        /// <summary>
        /// Minimum value widths, in the same order as COLUMNS. A value or header is padded with
        /// spaces to the larger of this width and the header length. For example, TypeCode pads to
        /// max(2, 8) = 8, so type 1 is stored as '1' plus seven spaces and its first two characters
        /// read '1 '.
        /// </summary>
        public static readonly int[] COLUMNS_VALUE_WIDTH = { 4, 2, 25, 40, 30, 50, 5, 40, 40, 13, 13, 100, 200 };

        // Unit (or Rapid data type) of the values in 'COLUMNS_VALUE'. Empty string means no unit (e.g. for the index number in the 'SeqNo' column). 
        public static readonly string[] COLUMN_UNITS = { "", "", "", "", "", "", "", "mm", "mm", "mm", "mm", "", "" };

        // Current filter on log posts shown in log list view
        private enum FilterType
        {
            /// <summary>
            /// Choices of the Filter menu; All shows every post.
            /// </summary>
            All = 0,
            Calibrations,
            Verifications
        }


        // Resource manager
        private TpsResourceManager _tpsRm =
        new TpsResourceManager(
          "DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

        // Names of sensor and calibration ID
        private string _sensorName;
        /// <summary>
        /// Set in the constructor before InitializeComponent, which formats both names into the
        /// form title.
        /// </summary>
        private string _calibID;

        // All the different types of log posts (.LogPostType in CalibrationStruct)
        public enum LogType
        {
            // Log type = TypeCode in log file
            CalibrationPerformed = 1,
            VerificationPerformed = 2,
            CalibrationSetupPerformed = 3,
            CalibrationFailed = 11,
            VerificationFailed = 12,
            CalibrationSetupFailed = 13,
            WobjModified = 21,
            OldCalibrationLoaded = 22,
            /// <summary>
            /// Code 91 appears as '91' in the padded TypeCode column, which RefreshList counts as a
            /// calibration post.
            /// </summary>
            CalibrationAborted = 91,
            Other = 99
        }

        ///<summary>Creates the form that shows the log of a sensor and calibration ID </summary>
        public LTCLog(string sensorName, string calibID)
        {
            // Any exception while building the form or loading the log shows its message and
            // closes the form with DialogResult None.
            try
            {
                // Disposed in Dispose; the static helpers open their own Controller instances
                // instead.
                _ctrl = new Controller();
                _sensorName = sensorName;
                _calibID = calibID;

                // Must run after the two name fields are set, since the form title is formatted
                // from them.
                InitializeComponent();

                // The same handlers are removed again in Dispose.
                _closeMenuItem.Click += new EventHandler(_closeMenuItem_Click);
                _showMenuItem.Click += new EventHandler(_showMenuItem_Click);
                _filterAllMenuItem.Click += new EventHandler(_filterAllMenuItem_Click);
                _filterCalibrationsMenuItem.Click += new EventHandler(_filterCalibrationsMenuItem_Click);
                _filterVerificationsMenuItem.Click += new EventHandler(_filterVerificationsMenuItem_Click);
                _logListView.Click += new EventHandler(_logListView_Click);
                _logListView.DoubleClick += new EventHandler(_logListView_DoubleClick);

                // Show log content
                if (!LoadLogFileFromCtrl(sensorName, calibID))
                {
                    // On this path the filter is never set, so the list stays empty and the filter
                    // label keeps its designer text.
                    GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_LOG_ERRLOADLOGFILE"));
                    return;
                }

                // Setting the property fills the list through RefreshList, which downloads the
                // file once more.
                CurrentFilter = FilterType.All;

            }
            catch (Exception ex)
            {
                GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_LOG_ERRREADLOGFILE") + ex.Message);
                DialogResult = System.Windows.Forms.DialogResult.None;
                CloseMe();
            }
        }

        /// <summary>
        ///  Property that gets or sets the filter on the log posts shown in the list.
        ///  Setting it updates the filter label and refreshes the list.
        /// </summary>
        private FilterType CurrentFilter
        {
            get
            {
                return _filterType;
            }
            // The field is assigned before RefreshList runs, because RefreshList reads
            // CurrentFilter to decide which posts to keep. Setting the same value again still
            // relabels and reloads.
            set
            {
                _filterType = value;
                switch (value)
                {
                    case FilterType.All:
                        _filterTpsLabel.Title = _tpsRm.GetString("LTC_LOG_FILTER_ALL");
                        break;
                    case FilterType.Calibrations:
                        _filterTpsLabel.Title = _tpsRm.GetString("LTC_LOG_FILTER_CALIBRATIONS");
                        break;
                    case FilterType.Verifications:
                        _filterTpsLabel.Title = _tpsRm.GetString("LTC_LOG_FILTER_VERIFICATIONS");
                        break;
                }
                RefreshList();
            }
        }


        /// <summary>
        /// Get current date and time followed by the milliseconds
        /// </summary>
        /// <returns>String with date and time</returns>
        public static string GetDateAndTime()
        {
            // Gives a 23-character string in invariant culture. RefreshList shows only its first
            // 19 characters, dropping the ':fff' milliseconds.
            return DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff", CultureInfo.InvariantCulture);
        }



        /// <summary>Creates a log (with no log entries). The log file is stored on the controller. </summary>
        /// <param name="sensorName">Name of the sensor</param>
        /// <param name="calibID">Calibration ID</param>
        /// <returns>true if log file is created, false if not </returns>
        public static bool CreateLogFile(string sensorName, string calibID)
        {
            try
            {
                // Opens its own controller connection and file system, both disposed at the end.
                // Any exception, from the controller or from the local temp file work, returns
                // false.
                using (Controller c = new Controller())
                {
                    using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = c.FileSystem)
                    {
                        // Get log folder
                        string folderPath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/";

                        // Name of log file
                        string logFilePath = folderPath + "LTC__" + sensorName + "_" + calibID + ".log";

                        // Remove if existing
                        if (fs.Exists(logFilePath))
                            fs.RemoveFile(logFilePath);

                        // Names of columns
                        string tmp = "";
                        string columnsName = "";
                        for (int i = 0; i < LTCLog.COLUMNS.Length; i++)
                        {
                            // Pad the column header to the width of the column values.
                            // If the column header is longer than the value width, the header length is used.
                            tmp = LTCLog.COLUMNS[i];
                            // Example: 'SeqNo' with width 4 gets max(4, 5) - 5 = 0 spaces, and
                            // 'Title' with width 40 gets 40 - 5 = 35 spaces. Each header ends with
                            // a tab, matching the padding WriteLog uses for values.
                            tmp += new string(' ', Math.Max(LTCLog.COLUMNS_VALUE_WIDTH[i], LTCLog.COLUMNS[i].Length) - tmp.Length) + '\t';
                            columnsName += tmp;
                        }



                        // Create file
                        if (File.Exists(TMP_LOG_FILE_PATH))
                            File.Delete(TMP_LOG_FILE_PATH);
                        // CreateNew fails if the file exists, hence the delete just above. The
                        // file is written locally first and uploaded afterwards.
                        StreamWriter streamWriter = new StreamWriter(
                    new FileStream(TMP_LOG_FILE_PATH, FileMode.CreateNew));

                        // Three header lines and three empty lines come before the marker. Readers
                        // only search for the marker, so the header content is never parsed.
                        streamWriter.WriteLine("Created:" + GetDateAndTime());
                        streamWriter.WriteLine("Sensor name:" + sensorName);
                        streamWriter.WriteLine("Calib ID:" + calibID);
                        streamWriter.WriteLine();
                        streamWriter.WriteLine();
                        streamWriter.WriteLine();
                        // The marker must equal _startOfLogMessages exactly, and the column line
                        // must follow it directly, since every reader skips exactly one line after
                        // the marker.
                        streamWriter.WriteLine(_startOfLogMessages);
                        streamWriter.WriteLine(columnsName);

                        streamWriter.Close();
                        // Uploads the local copy to the controller path, which was cleared above.
                        // The local temp file is left for the next caller to delete.
                        fs.PutFile(TMP_LOG_FILE_PATH, logFilePath);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Deletes log file (at the controller) if exists. </summary>
        /// <param name="sensorName"></param>
        /// <param name="calibID"></param>
        /// <returns>true if log file is deleted, false if not </returns>
        public static bool DeleteLogFile(string sensorName, string calibID)
        {
            try
            {
                // A missing file counts as success, so only a failing controller or file system
                // call gives false.
                using (Controller c = new Controller())
                {
                    using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = c.FileSystem)
                    {
                        // Get log folder
                        string folderPath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/";

                        // Name of log file
                        string logFilePath = folderPath + "LTC__" + sensorName + "_" + calibID + ".log";

                        // Remove file
                        if (!fs.Exists(logFilePath))
                            return true;
                        fs.RemoveFile(logFilePath);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>Tells if log file exists or not </summary>
        /// <param name="sensorName"></param>
        /// <param name="calibID"></param>
        /// <returns>true if log file exists, false if not</returns>
        public static bool LogFileExists(string sensorName, string calibID)
        {
            // Errors from the controller calls are not caught here and reach the caller.
            Controller c = new Controller();
            DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = c.FileSystem;
            bool rv = fs.Exists(fs.GetEnvironmentVariableValue("HOME") +
                "/LTC/LTC__" + sensorName + "_" + calibID + ".log");
            fs.Dispose();
            c.Dispose();
            return rv;
        }

        /// <summary>Write log post to log file </summary>
        public static void WriteLog(string sensorName, string calibID, LogType logType)
        {
            // Writes a post with only sequence number, type code, type name and date filled in;
            // every other column is padded blanks.
            WriteLog(sensorName, calibID, logType, "", "", "", "", "", "", "", "", "");
        }

        /// <summary>Writes log post to log file </summary>
        /// <param name="sensorName"></param>
        /// <param name="calibID"></param>
        /// <param name="logType"></param>
        /// <param name="title"></param>
        public static void WriteLog(string sensorName, string calibID, LogType logType, string title)
        {
            // Same as above, but with a title as well.
            WriteLog(sensorName, calibID, logType, title, "", "", "", "", "", "", "", "");
        }

        /// <summary>Write log post to log file </summary>
        /// <param name="sensorName"></param>
        /// <param name="calibID"></param>
        /// <param name="logType"> See <code>LTCLog.LogType</code> </param>
        public static void WriteLog(string sensorName, string calibID, LogType logType, string title, string status, string numberOfMeasurements,
            string desiredPrecision, string precision, string standOff, string lookAhead, string sensorTool, string matrix)
        {
            // Builds its own resource manager, because the method is static and cannot use the
            // form's _tpsRm.
            TpsResourceManager rm = new TpsResourceManager(
       "DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

            // Null names are rejected before any controller access; empty strings are not
            // rejected.
            if (sensorName == null || calibID == null)
                throw new Exception(rm.GetString("LTC_LOG_ERRNONAMEORID"));

            // Steps: make sure the controller file exists, download it and rename it to .old, find
            // the largest sequence number, and build the new post. Then copy .old to .new with the
            // post inserted and old posts capped, rename .new to the temp name and upload it. The
            // finally block removes all three local files whether or not this succeeds.
            try
            {
                // Load correct log file
                string tmp = "";
                string newLogPost = "";
                int maxSeqNo = 0;

                // Make the log file available

                using (Controller c = new Controller())
                {
                    // A missing controller file is created here so the download below has
                    // something to fetch. CreateLogFile opens a second controller connection of
                    // its own.
                    using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = c.FileSystem)
                    {
                        // Name of log file
                        string logFilePath = fs.GetEnvironmentVariableValue("HOME") +
                            "/LTC/" + "LTC__" + sensorName + "_" + calibID + ".log";

                        // Create log of it does not exist
                        if (!fs.Exists(logFilePath))
                            if (!CreateLogFile(sensorName, calibID))
                                throw new Exception(rm.GetString("LTC_LOG_ERRNORFOUNDORCREATEFILE"));
                    }
                }







                // Create log post strings
                if (File.Exists(TMP_LOG_FILE_PATH))
                    File.Delete(TMP_LOG_FILE_PATH);
                // Leftover .old and .new files from an earlier run are removed, since File.Move
                // throws when its target already exists.
                if (File.Exists(TMP_LOG_FILE_PATH + ".new"))
                    File.Delete(TMP_LOG_FILE_PATH + ".new");
                if (File.Exists(TMP_LOG_FILE_PATH + ".old"))
                    File.Delete(TMP_LOG_FILE_PATH + ".old");

                try
                {
                    if (!LoadLogFileFromCtrl(sensorName, calibID))
                        throw new Exception(rm.GetString("LTC_LOG_ERRLOADLOGFILE"));
                    // Renaming the downloaded copy frees the temp name for the finished file
                    // later.
                    File.Move(TMP_LOG_FILE_PATH, TMP_LOG_FILE_PATH + ".old");
                }
                catch (Exception ex)
                {
                    throw new Exception("Error when writing to log, could not read log file from controller." + ex.Message, ex);
                }

                // - Find max sequence number
                using (StreamReader oldLogReader = new StreamReader(new FileStream(TMP_LOG_FILE_PATH + ".old", FileMode.Open)))
                {


                    while ((tmp = oldLogReader.ReadLine()) != null)
                    {
                        try
                        {
                            // Reads the text before the first space as a number, e.g. a post
                            // starting '7    ' gives 7. Header, marker, column and empty lines
                            // throw and are ignored by the empty catch, so maxSeqNo stays 0 for a
                            // log without posts and the first post gets 1.
                            maxSeqNo = Math.Max(maxSeqNo, int.Parse(tmp.Substring(0, tmp.IndexOf(' ')), CultureInfo.InvariantCulture));
                        }
                        catch { } // just in case of errors

                    }
                    oldLogReader.Close();

                    // - New log post in string format

                    // -- No
                    tmp = (++maxSeqNo).ToString();
                    // Each value is padded the same way as its header in CreateLogFile, so posts
                    // line up under the column line. Values longer than the width are written in
                    // full, not cut.
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[0], COLUMNS[0].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[0], COLUMNS[0].Length) - tmp.Length);
                    newLogPost = tmp + '\t';
                    // -- Type code
                    tmp = ((int)logType).ToString();
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[1], COLUMNS[1].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[1], COLUMNS[1].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Description
                    tmp = logType.ToString();
                    // The TypeName column holds the enum member name, e.g. CalibrationPerformed
                    // for code 1.
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[2], COLUMNS[2].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[2], COLUMNS[2].Length) - tmp.Length);
                    newLogPost += tmp + '\t';

                    // -- Title
                    if (title != null)
                        tmp = title;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[3], COLUMNS[3].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[3], COLUMNS[3].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Date
                    tmp = GetDateAndTime();
                    // The 23-character date string is padded to 30.
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[4], COLUMNS[4].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[4], COLUMNS[4].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Status
                    if (status != null)
                        tmp = status;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[5], COLUMNS[5].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[5], COLUMNS[5].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Number of measurements
                    if (numberOfMeasurements != null)
                        tmp = numberOfMeasurements;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[6], COLUMNS[6].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[6], COLUMNS[6].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Desired precision
                    if (desiredPrecision != null)
                        tmp = desiredPrecision;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[7], COLUMNS[7].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[7], COLUMNS[7].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Precision
                    if (precision != null)
                        tmp = precision;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[8], COLUMNS[8].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[8], COLUMNS[8].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- StandOff
                    if (standOff != null)
                        tmp = standOff;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[9], COLUMNS[9].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[9], COLUMNS[9].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- LookAhead
                    if (lookAhead != null)
                        tmp = lookAhead;
                    else tmp = "";
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[10], COLUMNS[10].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[10], COLUMNS[10].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Pose
                    if (matrix != null)
                        tmp = matrix;
                    else tmp = "";
                    // The Pose column is filled from the parameter named matrix, and SensorTool
                    // follows it, although the parameter list has sensorTool before matrix. The
                    // last column is not padded but still ends with a tab.
                    if (tmp.Length < Math.Max(COLUMNS_VALUE_WIDTH[11], COLUMNS[11].Length))
                        tmp += new string(' ', Math.Max(COLUMNS_VALUE_WIDTH[11], COLUMNS[11].Length) - tmp.Length);
                    newLogPost += tmp + '\t';
                    // -- Sensor tool name
                    if (sensorTool != null)
                        newLogPost += sensorTool + '\t';
                    else newLogPost += '\t';

                    // Import old log an write new log with help of temp files
                    using (StreamReader oldLogReader2 = new StreamReader(new FileStream(TMP_LOG_FILE_PATH + ".old", FileMode.Open)))
                    {
                        using (StreamWriter newLogWriter = new StreamWriter(new FileStream(TMP_LOG_FILE_PATH + ".new", FileMode.Create)))
                        {

                            bool startOfLogMessagesFound = false;
                            // Starting above the cap, and not counting before the marker, keeps
                            // count from reaching MAX_NUMBER_OF_POSTS_IN_LOG while header lines
                            // are copied. After the marker, count tracks the posts written, the
                            // new one included.
                            int count = MAX_NUMBER_OF_POSTS_IN_LOG + 9; // amount added for the header lines
                            while (true)
                            {
                                tmp = oldLogReader2.ReadLine();

                                // With a cap of 100: the new post sets count to 1 and each copied
                                // old post adds one. After 99 old posts count is 100, so the next
                                // line read is dropped and the file keeps 100 posts; older posts
                                // are discarded. Reaching end of file before the marker throws
                                // instead.
                                if (tmp == null || count == MAX_NUMBER_OF_POSTS_IN_LOG)
                                {
                                    newLogWriter.Flush();
                                    if (startOfLogMessagesFound == true) // Normal condition
                                        break;
                                    else throw new Exception(rm.GetString("LTC_LOG_ERRFINDSTARTOFLOGMSGS")); // Strat of log messages not found
                                }

                                // The new post is written right after the column line, which puts
                                // the newest post first in the file.
                                if (tmp.Equals(_startOfLogMessages))
                                {
                                    // Write log message and new post
                                    newLogWriter.WriteLine(tmp);

                                    // - Copy the columns line
                                    newLogWriter.WriteLine(oldLogReader2.ReadLine());

                                    newLogWriter.WriteLine(newLogPost);
                                    startOfLogMessagesFound = true;
                                    // count restarts at 1 for the post just written.
                                    count = 1;
                                }
                                else
                                {
                                    newLogWriter.WriteLine(tmp);
                                    if (startOfLogMessagesFound)
                                        count++;
                                }


                            }
                            newLogWriter.Close();

                        }

                        oldLogReader2.Close();
                    }


                }
                try
                {
                    // The temp name is free at this point, because the downloaded copy was renamed
                    // to .old.
                    File.Move(TMP_LOG_FILE_PATH + ".new", TMP_LOG_FILE_PATH);
                    // A false return becomes an exception, so callers of WriteLog see every
                    // failure as an exception.
                    if (!SaveLogFileToCtrl(sensorName, calibID))
                        throw new Exception(rm.GetString("LTC_LOG_ERRSAVELOG"));
                }
                catch (Exception ex)
                {
                    throw new Exception(rm.GetString("LTC_LOG_ERRWRITELOG") + ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so no local copy outlives the call.
                if (File.Exists(TMP_LOG_FILE_PATH))
                    File.Delete(TMP_LOG_FILE_PATH);
                if (File.Exists(TMP_LOG_FILE_PATH + ".new"))
                    File.Delete(TMP_LOG_FILE_PATH + ".new");
                if (File.Exists(TMP_LOG_FILE_PATH + ".old"))
                    File.Delete(TMP_LOG_FILE_PATH + ".old");
            }
        }

        /// <summary>Returns all calibration from log file </summary>
        /// <param name="sensorName"></param>
        /// <param name="calibID"></param>
        /// <returns>array of calibrations, or NULL if the log could not be read or has no start of log messages</returns>
        public static CalibrationStruct[] GetAllCalibrations(string sensorName, string calibID)
        {
            // Downloads the log and returns one CalibrationStruct per successful calibration post,
            // in file order, newest first. Any exception returns null, and a log with a marker but
            // no such posts returns an empty array.
            List<CalibrationStruct> rv = new List<CalibrationStruct>();
            CalibrationStruct calibration;
            string line;
            char[] trimChars =  { ' ', '\t' };

            try
            {

                // Load log file
                if (File.Exists(TMP_LOG_FILE_PATH))
                    File.Delete(TMP_LOG_FILE_PATH);

                StringBuilder filePathFromCtrl = new StringBuilder();

                using (Controller ctrl = new Controller())
                {
                    using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = ctrl.FileSystem)
                    {
                        // Create string builder with fiull path (with environment variables)
                        filePathFromCtrl.Append(fs.GetEnvironmentVariableValue("HOME"));
                        filePathFromCtrl.Append("/");
                        filePathFromCtrl.Append("LTC");
                        filePathFromCtrl.Append("/");
                        filePathFromCtrl.Append("LTC__");
                        filePathFromCtrl.Append(sensorName);
                        filePathFromCtrl.Append("_");
                        filePathFromCtrl.Append(calibID);
                        filePathFromCtrl.Append(".log");

                        // Make the log file available
                        fs.GetFile(filePathFromCtrl.ToString(), TMP_LOG_FILE_PATH);
                    }
                }
                // Reads the local copy; the finally block deletes it whether this returns an array
                // or null.
                using (StreamReader logStream = new StreamReader(new FileStream(TMP_LOG_FILE_PATH, FileMode.Open)))
                {
                    do
                    {
                        line = logStream.ReadLine();
                        if (line == null)
                        {
                            // No marker line gives null, which differs from the empty array
                            // returned when the marker exists but no calibration posts follow.
                            return null;
                        }

                    } while (!line.Equals(_startOfLogMessages));


                    // Skips the column line that follows the marker.
                    line = logStream.ReadLine();
                    while (true)
                    {
                        line = logStream.ReadLine();
                        if (line == null)
                        {
                            break;
                        }

                        // A well-formed post splits into 13 fields plus an empty one after the
                        // trailing tab. A shorter line throws and turns the whole result into
                        // null.
                        string[] columns = line.Split('\t');

                        // Only type code 1 (CalibrationPerformed) is kept: its padded code reads
                        // '1 ', while codes such as 11 and 13 read '11' and '13'.
                        if (columns[1].Substring(0, 2).Equals("1 "))
                        {
                            // Create object
                            calibration = new CalibrationStruct();

                            // - Log type
                            calibration.LogPostType = (LogType)int.Parse(columns[1].TrimEnd(trimChars), CultureInfo.InvariantCulture);

                            // - Title
                            calibration.Title = columns[3].TrimEnd(trimChars);

                            // - Date and Time
                            calibration.DateAndTime = columns[4].TrimEnd(trimChars);

                            // - Status
                            calibration.Status = columns[5].TrimEnd(trimChars);

                            calibration.NumberOfMeasurements = columns[6].TrimEnd(trimChars);
                            calibration.DesiredPrecision = columns[7].TrimEnd(trimChars);
                            // The Precision column goes to PrecisionPos and the stand-off column
                            // to StandOffPos.
                            calibration.PrecisionPos = columns[8].TrimEnd(trimChars);

                            calibration.StandOffPos = columns[9].TrimEnd(trimChars);
                            calibration.LookAhead = columns[10].TrimEnd(trimChars);

                            // - Matrix/Pose
                            calibration.CalibrationPose = columns[11].TrimEnd(trimChars);

                            // - SensorTool
                            calibration.SensorTool = columns[12].TrimEnd(trimChars);

                            // Add to list
                            rv.Add(calibration);
                        }

                    }

                    logStream.Close();
                }

                return rv.ToArray();
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                if (File.Exists(TMP_LOG_FILE_PATH))
                    File.Delete(TMP_LOG_FILE_PATH);
            }

        }


        /// <summary>Refresh list of log posts (from controller) </summary>
        public void RefreshList()
        {
            // Clears the list and the marked row, downloads the log to the temp path and adds one
            // row per post that passes CurrentFilter, in file order. The temp file is kept, so
            // ShowSelectedLogPost reads exactly what the list was built from.
            string tmp;

            // Resetting the mark means the next single click on a row only marks it.
            _indexOfMarkedListItem = -1;

            _logListView.Items.Clear();

            if (!LoadLogFileFromCtrl(_sensorName, _calibID))
            {
                GTPUMessageBox.Show(this, null, "Error, could not load log file from controller");
                return;
            }

            StreamReader logFileStreamReader = null;
            try
            {
                logFileStreamReader = new StreamReader(new FileStream(TMP_LOG_FILE_PATH, FileMode.Open));

                do
                {
                    tmp = logFileStreamReader.ReadLine();
                    if (tmp == null)
                    {
                        // Reached when the marker line is missing; the list is then left empty.
                        GTPUMessageBox.Show(this, null, "The log file has no messages");
                        logFileStreamReader.Close();
                        return;
                    }


                } while (!tmp.Equals(_startOfLogMessages));



                // Skip columns line
                tmp = logFileStreamReader.ReadLine();



                while (true)
                {
                    tmp = logFileStreamReader.ReadLine();
                    if (tmp == null)
                        break;

                    string[] split = tmp.Split('\t');

                    if (CurrentFilter == FilterType.Calibrations)
                    {
                        // Calibrations shows codes 1, 91 and 11. Comparing the first two
                        // characters of the padded code keeps 1 apart from 11 and 13, since 1
                        // appears as '1 '.
                        if (split[1].Substring(0, 2).Equals("1 ") ||
                            split[1].Substring(0, 2).Equals("91") ||
                            split[1].Substring(0, 2).Equals("11"))
                        {
                            // Accepted i.e. shown in list
                        }
                        else
                            continue;
                    }
                    else if (CurrentFilter == FilterType.Verifications)
                    {
                        // Verifications shows codes 2 and 12. Codes such as 3, 13, 21, 22 and 99
                        // are shown only under All.
                        if (split[1].Substring(0, 2).Equals("2 ") ||
                            split[1].Substring(0, 2).Equals("12"))
                        {
                            // Accepted i.e. shown in list
                        }
                        else
                            continue;


                    }

                    // Create log post
                    ListViewItem listItem = new ListViewItem(split[3]);
                    // The title cell keeps its padding. The date cell takes the first 19
                    // characters, i.e. the date and time without milliseconds.
                    listItem.SubItems.Add(split[4].Substring(0, 19));
                    // The padded SeqNo text becomes the row key that ShowSelectedLogPost compares
                    // against the first field of each line.
                    listItem.Tag = split[0];



                    // Insert into list
                    _logListView.Items.Insert(_logListView.Items.Count, listItem);

                }
                logFileStreamReader.Close();
            }
            catch (Exception ex)
            {
                // A malformed line ends the fill here; rows added before it stay in the list.
                GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_LOG_ERRREADLOGFILE") + ex.Message);
                try
                {
                    // Has its own try because the reader is still null when opening the file
                    // failed.
                    logFileStreamReader.Close();
                }
                catch (Exception ex2) { };
            }



        }





        /// <summary>Show log message in detailed for (with all info) </summary>
        private void ShowSelectedLogPost()
        {
            // Toogle visibility
            _logListView.Visible = false;
            // Switches to the detail view before reading, so on any failure the text box shows the
            // error and Close returns to the list.
            _logTextTextBox.Visible = true;

            // Filter and Show stay disabled while details are open; _closeMenuItem_Click turns
            // them back on.
            _detailsViewOpen = true;
            _filterMenuItem.Enabled = false;
            _filterTpsLabel.Visible = false;
            _filterTitleTpsLabel.Visible = false;
            _showMenuItem.Enabled = false;

            StreamReader logReader = null;
            try
            {
                // Reads the copy left by the last RefreshList, not the controller file.
                logReader = new StreamReader(new FileStream(TMP_LOG_FILE_PATH, FileMode.Open));

                // Find log post to show
                string tmpRead;
                char[] trimChars = { ' ', '\t' }; // To be removed from end of each 'column string'

                // Find start of log messages
                do
                {
                    tmpRead = logReader.ReadLine();
                    if (tmpRead == null)
                    {
                        _logTextTextBox.Text = _tpsRm.GetString("LTC_LOG_LOGPOSTNOTFOUND");
                        GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_LOG_LOGPOSTNOTFOUND"));
                        logReader.Close();
                        return;
                    }
                } while (!tmpRead.Equals(_startOfLogMessages));

                // Skip columns line
                tmpRead = logReader.ReadLine();

                // Find log post
                string[] columns;
                // Scans posts until the first field equals the selected row's Tag. Both are padded
                // the same way, e.g. '7    '. If no line matches, the not-found text is shown.
                do
                {
                    tmpRead = logReader.ReadLine();
                    if (tmpRead == null)
                    {
                        _logTextTextBox.Text = _tpsRm.GetString("LTC_LOG_LOGPOSTNOTFOUND");
                        GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_LOG_LOGPOSTNOTFOUND"));
                        logReader.Close();
                        return;
                    }
                    columns = tmpRead.Split('\t');
                }
                while (!columns[0].Equals(_logListView.SelectedItem.Tag));

                // log post found and in columns, separate each column with name, unit and new line
                string tmp = "";
                for (int i = 0; i < COLUMNS.Length; i++)
                {

                    // Each entry reads 'Name: value unit' followed by a blank line, e.g.
                    // 'Precision: 0.5 mm'. The unit comes from COLUMN_UNITS at the same index, and
                    // columns with an empty unit end in a single space.
                    tmp += COLUMNS[i] +
                        ": " +
                        columns[i].TrimEnd(trimChars) +
                        " " + COLUMN_UNITS[i] +
                        "\n\n";
                }
                _logTextTextBox.Text = tmp;

                logReader.Close();
            }
            catch (Exception ex)
            {
                _logTextTextBox.Text = _tpsRm.GetString("LTC_LOG_ERRREADLOGFILE") + ex.Message;
                GTPUMessageBox.Show(this, null, _logTextTextBox.Text);
                try
                {
                    logReader.Close();
                }
                catch (Exception ex2) { };
            }

        }

        /// <summary>Load log file from controller </summary>
        /// <param name="sensorName"></param>
        /// <param name="calibID"></param>
        private static bool LoadLogFileFromCtrl(string sensorName, string calibID)
        {
            // Deletes the local temp copy and downloads the controller file into it. Any exception
            // along the way gives false instead of propagating.
            try
            {
                using (Controller c = new Controller())
                {

                    using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = c.FileSystem)
                    {

                        // Make the log file available
                        string folderPath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/";
                        if (File.Exists(TMP_LOG_FILE_PATH))
                            File.Delete(TMP_LOG_FILE_PATH);
                        fs.GetFile(folderPath + "LTC__" + sensorName + "_" + calibID + ".log", TMP_LOG_FILE_PATH);
                    }
                }
                return true;

            }
            catch (Exception e)
            {
                return false;
            }
        }


        ///<summary>Save log file to controller </summary>
        ///<param name="sensorName"></param>
        ///<param name="calibID"></param>
        private static bool SaveLogFileToCtrl(string sensorName, string calibID)
        {
            // Uploads the local temp file to the controller path for this sensor and ID. A missing
            // temp file throws outside the try, while upload errors return false.
            TpsResourceManager rm = new TpsResourceManager(
   "DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));


            if (!File.Exists(TMP_LOG_FILE_PATH))
                throw new Exception(rm.GetString("LTC_LOG_ERRSAVELOGTMPFILENOTEXISTS"));


            try
            {
                using (Controller c = new Controller())
                {

                    using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = c.FileSystem)
                    {

                        // Make the log file available
                        string folderPath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/";
                        string fileName = folderPath + "LTC__" + sensorName + "_" + calibID + ".log";
                        fs.PutFile(TMP_LOG_FILE_PATH, fileName, true);
                    }
                }

                return true;

            }
            catch (Exception e)
            {
                return false;
            }
        }

        #region Menu events


        /// <summary>Close the details view, or the form if no details are shown</summary>
        /// <caption>Close</caption> 
        /// <displayMode>private</displayMode>
        private void _closeMenuItem_Click(object sender, System.EventArgs e)
        {

            // Close acts as Back while details are open: it swaps the text box for the list,
            // re-enables Filter and Show and refreshes. Otherwise it closes the form with OK.
            if (_detailsViewOpen) // Hide details view
            {
                _logTextTextBox.Visible = false;
                _logListView.Visible = true;

                _filterMenuItem.Enabled = true;

                _detailsViewOpen = false;
                _filterTpsLabel.Visible = true;
                _filterTitleTpsLabel.Visible = true;
                _showMenuItem.Enabled = true;

                // Downloads the log again, so posts written while details were open appear.
                RefreshList(); // just in case
            }
            else // close
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                CloseMe();
            }
        }


        ///<summary>Show the selected log post in detail</summary>
        ///<caption>Show</caption> 
        ///<displayMode>private</displayMode>
        private void _showMenuItem_Click(object sender, System.EventArgs e)
        {
            // Does nothing without a selected row, because ShowSelectedLogPost reads the selected
            // item's Tag.
            if (_logListView.SelectedItem == null)
                return;

            ShowSelectedLogPost();

        }

        ///<summary>Show all log posts</summary>
        ///<caption>All</caption> 
        ///<displayMode>private</displayMode>
        private void _filterAllMenuItem_Click(object sender, System.EventArgs e)
        {
            // Each filter item only sets the property; the setter relabels and reloads.
            CurrentFilter = FilterType.All;
        }

        ///<summary>Show only calibration log posts</summary>
        ///<caption>Calibrations</caption> 
        ///<displayMode>private</displayMode>
        private void _filterCalibrationsMenuItem_Click(object sender, System.EventArgs e)
        {
            CurrentFilter = FilterType.Calibrations;
        }

        ///<summary>Show only verification log posts</summary>
        ///<caption>Verifications</caption> 
        ///<displayMode>private</displayMode>
        private void _filterVerificationsMenuItem_Click(object sender, System.EventArgs e)
        {
            CurrentFilter = FilterType.Verifications;
        }

        ///<summary>Mark a row</summary> 
        ///<displayMode>private</displayMode>
        private void _logListView_Click(object sender, System.EventArgs e)
        {
            // Empty -> don't mark
            if (_logListView.SelectedIndex == -1)
            {
                // Clicking empty space clears the mark.
                _indexOfMarkedListItem = -1;
                return;
            }

            // Marked -> view
            if (_logListView.SelectedIndex == _indexOfMarkedListItem)
            {
                // A click on the row that is already marked opens details, so two separate clicks
                // on one row act like a double click; the first click only records the index.
                ShowSelectedLogPost();
                return;
            }

            // Not marked -> mark
            _indexOfMarkedListItem = _logListView.SelectedIndex;
        }

        ///<summary>Open the detailed view of the selected row</summary> 
        ///<displayMode>private</displayMode>
        private void _logListView_DoubleClick(object sender, System.EventArgs e)
        {
            // A double click opens details at once, without needing a mark.
            if (_logListView.SelectedIndex == -1)
                return;

            ShowSelectedLogPost();
        }



        #endregion

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes a second call do nothing, and base.Dispose runs in
            // finally even if cleanup throws.
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        // Removing a newly created delegate works because delegates for the same
                        // method and target compare equal.
                        _closeMenuItem.Click -= new EventHandler(_closeMenuItem_Click);
                        _showMenuItem.Click -= new EventHandler(_showMenuItem_Click);
                        _filterAllMenuItem.Click -= new EventHandler(_filterAllMenuItem_Click);
                        _filterCalibrationsMenuItem.Click -= new EventHandler(_filterCalibrationsMenuItem_Click);
                        _filterVerificationsMenuItem.Click -= new EventHandler(_filterVerificationsMenuItem_Click);
                        _logListView.Click -= new EventHandler(_logListView_Click);
                        _logListView.DoubleClick -= new EventHandler(_logListView_DoubleClick);
                    }
                    try
                    {
                        // Deletes the local copy that RefreshList left behind; errors are ignored
                        // so that disposal continues.
                        if (File.Exists(TMP_LOG_FILE_PATH))
                            File.Delete(TMP_LOG_FILE_PATH);
                    }
                    catch (Exception ex)
                    {
                    }

                    if (_ctrl != null)
                    {
                        _ctrl.Dispose();
                        _ctrl = null;
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
        #region InitializeComponent

        /// <summary>
        /// Builds the Filter menu (All, Calibrations, Verifications), the Show and Close items, and
        /// the list view with title and date columns. It also adds the two filter labels and the
        /// hidden detail text box, which covers the list area and is toggled with it. The label and
        /// text box texts set here are overwritten later by CurrentFilter and ShowSelectedLogPost.
        /// </summary>
        private void InitializeComponent()
        {
            this._showMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._closeMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._filterMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._filterAllMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._filterCalibrationsMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._filterVerificationsMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._logListView = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this._titleColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this._dateAndTimeColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this._filterTitleTpsLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._filterTpsLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._logTextTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _showMenuItem
            // 
            this._showMenuItem.Checked = false;
            this._showMenuItem.DockToRight = true;
            this._showMenuItem.Enabled = true;
            this._showMenuItem.Image = null;
            this._showMenuItem.ImageSelected = null;
            this._showMenuItem.Index = 1;
            this._showMenuItem.Pressed = false;
            this._showMenuItem.Text = this._tpsRm.GetString("LTC_LOG_SHOW");
            this._showMenuItem.Toggle = false;
            this._showMenuItem.Width = 128;
            // 
            // _closeMenuItem
            // 
            this._closeMenuItem.Checked = false;
            this._closeMenuItem.DockToRight = true;
            this._closeMenuItem.Enabled = true;
            this._closeMenuItem.Image = null;
            this._closeMenuItem.ImageSelected = null;
            this._closeMenuItem.Index = 2;
            this._closeMenuItem.Pressed = false;
            this._closeMenuItem.Text = this._tpsRm.GetString("LTC_GENERAL_CLOSE");
            this._closeMenuItem.Toggle = false;
            this._closeMenuItem.Width = 128;
            // 
            // _filterMenuItem
            // 
            this._filterMenuItem.Checked = false;
            this._filterMenuItem.DockToRight = false;
            this._filterMenuItem.Enabled = true;
            this._filterMenuItem.Image = null;
            this._filterMenuItem.ImageSelected = null;
            this._filterMenuItem.Index = 0;
            this._filterMenuItem.MenuItems.Add(this._filterAllMenuItem);
            this._filterMenuItem.MenuItems.Add(this._filterCalibrationsMenuItem);
            this._filterMenuItem.MenuItems.Add(this._filterVerificationsMenuItem);
            this._filterMenuItem.Pressed = false;
            this._filterMenuItem.Text = this._tpsRm.GetString("LTC_LOG_FILTER");
            this._filterMenuItem.Width = 128;
            // 
            // _filterAllMenuItem
            // 
            this._filterAllMenuItem.Checked = false;
            this._filterAllMenuItem.DockToRight = false;
            this._filterAllMenuItem.Enabled = true;
            this._filterAllMenuItem.Image = null;
            this._filterAllMenuItem.ImageSelected = null;
            this._filterAllMenuItem.Index = 0;
            this._filterAllMenuItem.Pressed = false;
            this._filterAllMenuItem.Text = this._tpsRm.GetString("LTC_LOG_FILTER_ALL");
            this._filterAllMenuItem.Toggle = false;
            this._filterAllMenuItem.Width = 128;
            // 
            // _filterCalibrationsMenuItem
            // 
            this._filterCalibrationsMenuItem.Checked = false;
            this._filterCalibrationsMenuItem.DockToRight = false;
            this._filterCalibrationsMenuItem.Enabled = true;
            this._filterCalibrationsMenuItem.Image = null;
            this._filterCalibrationsMenuItem.ImageSelected = null;
            this._filterCalibrationsMenuItem.Index = 1;
            this._filterCalibrationsMenuItem.Pressed = false;
            this._filterCalibrationsMenuItem.Text = this._tpsRm.GetString("LTC_LOG_FILTER_CALIBRATIONS");
            this._filterCalibrationsMenuItem.Toggle = false;
            this._filterCalibrationsMenuItem.Width = 128;
            // 
            // _filterVerificationsMenuItem
            // 
            this._filterVerificationsMenuItem.Checked = false;
            this._filterVerificationsMenuItem.DockToRight = false;
            this._filterVerificationsMenuItem.Enabled = true;
            this._filterVerificationsMenuItem.Image = null;
            this._filterVerificationsMenuItem.ImageSelected = null;
            this._filterVerificationsMenuItem.Index = 2;
            this._filterVerificationsMenuItem.Pressed = false;
            this._filterVerificationsMenuItem.Text = this._tpsRm.GetString("LTC_LOG_FILTER_VERIFICATIONS");
            this._filterVerificationsMenuItem.Toggle = false;
            this._filterVerificationsMenuItem.Width = 128;
            // 
            // _logListView
            // 
            this._logListView.BackColor = System.Drawing.Color.White;
            this._logListView.BorderSize = 1;
            this._logListView.CheckBoxes = false;
            this._logListView.Columns.Add(this._titleColumnHeader);
            this._logListView.Columns.Add(this._dateAndTimeColumnHeader);
            this._logListView.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._logListView.ForeColor = System.Drawing.Color.Green;
            this._logListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._logListView.ItemHeigth = -1;
            this._logListView.LargeImageList = null;
            this._logListView.ListViewItemSorter = null;
            this._logListView.Location = new System.Drawing.Point(0, 100);
            this._logListView.MultiSelect = false;
            this._logListView.Scrollable = true;
            this._logListView.SelectedIndex = -1;
            this._logListView.SelectionEnabledOverScrollbuttons = false;
            this._logListView.ShowNumberOfItems = true;
            this._logListView.ShowSelection = true;
            this._logListView.Size = new System.Drawing.Size(640, 247);
            this._logListView.SmallImageList = null;
            this._logListView.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this._logListView.SubItemsImageList = null;
            this._logListView.TabIndex = 2;
            this._logListView.View = System.Windows.Forms.View.Details;
            this._logListView.Zoomable = false;
            // 
            // _titleColumnHeader
            // 
            this._titleColumnHeader.HeaderSorter = null;
            this._titleColumnHeader.Text = this._tpsRm.GetString("LTC_LOG_COLUMN_TITLE");
            this._titleColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._titleColumnHeader.Width = 380;
            // 
            // _dateAndTimeColumnHeader
            // 
            this._dateAndTimeColumnHeader.HeaderSorter = null;
            this._dateAndTimeColumnHeader.Text = this._tpsRm.GetString("LTC_LOG_COLUMN_DATE");
            this._dateAndTimeColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._dateAndTimeColumnHeader.Width = 200;
            // 
            // _filterTitleTpsLabel
            // 
            this._filterTitleTpsLabel.BackColor = System.Drawing.Color.White;
            this._filterTitleTpsLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
            this._filterTitleTpsLabel.Location = new System.Drawing.Point(30, 45);
            this._filterTitleTpsLabel.Size = new System.Drawing.Size(200, 30);
            this._filterTitleTpsLabel.TabIndex = 3;
            this._filterTitleTpsLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._filterTitleTpsLabel.Title = this._tpsRm.GetString("LTC_LOG_FILTER") + ':';
            // 
            // _filterTpsLabel
            // 
            this._filterTpsLabel.BackColor = System.Drawing.Color.White;
            this._filterTpsLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
            this._filterTpsLabel.Location = new System.Drawing.Point(250, 45);
            this._filterTpsLabel.Size = new System.Drawing.Size(200, 30);
            this._filterTpsLabel.TabIndex = 4;
            this._filterTpsLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._filterTpsLabel.Title = "xxxxxxx";
            // 
            // _logTextTextBox
            // 
            this._logTextTextBox.BackColor = System.Drawing.Color.White;
            this._logTextTextBox.CaretVisible = false;
            this._logTextTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._logTextTextBox.Location = new System.Drawing.Point(0, 25);
            this._logTextTextBox.Multiline = true;
            this._logTextTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._logTextTextBox.SelectionLength = 0;
            this._logTextTextBox.SelectionStart = 0;
            this._logTextTextBox.SelectionVisible = false;
            this._logTextTextBox.Size = new System.Drawing.Size(640, 322);
            this._logTextTextBox.TabIndex = 5;
            this._logTextTextBox.Text = "xxxxx";
            this._logTextTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._logTextTextBox.Visible = false;
            this._logTextTextBox.WordWrap = true;
            // 
            // LTCLog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._logTextTextBox);
            this.Controls.Add(this._filterTpsLabel);
            this.Controls.Add(this._filterTitleTpsLabel);
            this.Controls.Add(this._logListView);
#pragma warning disable 612, 618
            this.MainMenu.MenuItems.Add(this._filterMenuItem);
            this.MainMenu.MenuItems.Add(this._showMenuItem);
            this.MainMenu.MenuItems.Add(this._closeMenuItem);
#pragma warning restore 612, 618
            this.Size = new System.Drawing.Size(640, 390);
            this.Text = string.Format(this._tpsRm.GetString("LTC_LOG_TITLE"), _sensorName, _calibID);
            this.Controls.SetChildIndex(this._logListView, 0);
            this.Controls.SetChildIndex(this._filterTitleTpsLabel, 0);
            this.Controls.SetChildIndex(this._filterTpsLabel, 0);
            this.Controls.SetChildIndex(this._logTextTextBox, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
