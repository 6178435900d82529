/*
 * Fetches an update description, a localized readme and the update files from a Subversion
 * repository through SharpSvn, and reports status, progress and errors through events. Each public
 * operation first asks the repository for sizes to set _downloadSize, which the progress handler
 * reports as the total, and then exports the files into a temporary directory or the target
 * folder. The shared _action field records the step that is running: error and status texts are
 * chosen from it, and each step sets it back to Idle in a finally block. Cancellation goes through
 * _canceled, which CancelAction or event subscribers set and which SharpSvn's Cancel callback
 * reads. DownloadUpdate backs up an existing target folder and copies it back if the download is
 * canceled or ends in an exception.
 */
namespace SolreZo.WebUpdater {
    using System;
    using System.Collections.ObjectModel;
    using System.Security.Cryptography.X509Certificates;
    using System.IO;
    using System.Threading;

    using SharpSvn;
    using SharpSvn.Security;
    using System.Collections.Generic;

    using SolreZo.WebUpdater.WuStrings;

    public class SvnUpdateAccess : IDisposable {

        /// <summary>
        /// Format for the temporary folder name: CreateTempDirName fills {0} with
        /// DateTime.Now.Ticks, and the leading backslash joins the name to the temp path after its
        /// trailing backslash has been trimmed.
        /// </summary>
        private const string TempDir = "\\SvnUpdateTmp{0}";

        /// <summary>
        /// Added to each single size query except those made for GettingDownloadSizes, and added
        /// once to the summed total in CalculateDownLoadSize; for example, a 500-byte version file
        /// gives a _downloadSize of 1700.
        /// </summary>
        private const long SizeCorrection = 1200;

        /// <summary>
        /// Only GetVersionInfo takes this lock, so only concurrent version queries are serialized.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Total byte count passed to Progress subscribers; -1 means the size query failed, and
        /// every operation resets it to 0 when it ends.
        /// </summary>
        private long _downloadSize = 0;

        /// <summary>
        /// While true, NotifyError neither raises Error nor throws; GetDownloadSize turns it on
        /// only for the duration of one query, and only when its caller asks for it.
        /// </summary>
        private bool _suppressErrorHandler = false;

        /// <summary>
        /// SharpSvn's Cancel callback reads this flag to abort a running command, and the methods
        /// check it between steps; each public operation clears the flag when it starts, so setting
        /// it before a call has no effect.
        /// </summary>
        public void CancelAction() {
            _canceled = true;
        }

        /// <summary>
        /// Returns Error = true unless the file exists and IniFile reports no LastError, in which
        /// case the Version, Info and Update keys of the productKey section are copied into the
        /// result.
        /// </summary>
        public static UpdateVersionInfo ReadVersionInfo(string file, string productKey) {
           UpdateVersionInfo retV = new UpdateVersionInfo() { Error = true };
           if ((String.IsNullOrEmpty(file) == false) && (File.Exists(file))) {
              IniFile ini = IniFile.Read(file);
              if ((ini != null) && (IniFile.LastError == null)) {
                 retV.Version = ini[productKey]["Version"];
                 retV.InfoFile = ini[productKey]["Info"];
                 retV.UpdateFile = ini[productKey]["Update"];
                 retV.Error = false;
              }
           }
           return retV;
        }

        /// <summary>
        /// The version file is sized first so that progress has a total, and the export is skipped
        /// when that size is -1 or the user canceled; for a repository R and versionFile "ver.ini"
        /// both steps target "R/ver.ini".
        /// </summary>
        public UpdateVersionInfo GetVersionInfo(string versionFile, string productKey) {
            
            _canceled = false;
            _downloadTempDir = null;
            _downloadToDir = null;

            UpdateVersionInfo retV = new UpdateVersionInfo() { Error = true };

            if ((String.IsNullOrEmpty(versionFile) == false) && (String.IsNullOrEmpty(productKey) == false)) {
                lock (_lock) {
                    _downloadSize = 0;
                    String svn = String.Format("{0}/{1}", _updateRepos, versionFile);
                    _downloadSize = GetDownloadSize(svn, Actions.GettingVersionSize);
                    if ((_canceled == false) && (_downloadSize > -1)) {
                        retV = DoGetVersionInfo(svn, productKey);
                        // VersionFile is stored so that CalculateDownLoadSize can later fetch the
                        // same file along with the update.
                        retV.VersionFile = versionFile;
                    }
                    _downloadSize = 0;           
                }
            }
            return retV;
        }
        
        /// <summary>
        /// Exports the repository file to out.ini in a fresh temporary folder, parses it with
        /// ReadVersionInfo and deletes the folder; if the folder cannot be created, the result
        /// keeps Error = true.
        /// </summary>
        private UpdateVersionInfo DoGetVersionInfo(string svn, string productKey) {
           _downloadTempDir = null;
           _downloadToDir = null;
           UpdateVersionInfo retV = new UpdateVersionInfo() { Error = true };
           _action = Actions.GettingVersion;
           try {
              String tempPath = SafeCreateTempDir();
              if ((String.IsNullOrEmpty(tempPath) == false) && (Directory.Exists(tempPath))) { 
                 String versionFile = String.Format("{0}\\{1}", tempPath, "out.ini");
                 if (Client.Export(SvnTarget.FromString(svn), versionFile)) {
                    retV = ReadVersionInfo(versionFile, productKey);
                    if (retV.Error) {
                       // A file that was exported but could not be parsed is reported with the
                       // IniFile error as the inner exception.
                       NotifyError(new SvnUpdateAccessException(WStrings.EXC_INVALIDVERSIONGFORMAT, IniFile.LastError));
                    }
                 }
                 DestroyDir(tempPath);
              }
           } 
           catch (SvnUpdateAccessException e) {
                NotifyError(e);
           }
           catch (SvnException e) {
                NotifyError(e);
           }
           finally {
               _action = Actions.Idle;
           }
           return retV;
        }

        private long GetDownloadSize(string svn, Actions action) {
            return GetDownloadSize(svn, action, false);
        }

        /// <summary>
        /// Uses the RepositorySize that GetInfo reports, and returns -1 when GetInfo returns false
        /// or throws; with noSvnException set, a failure yields -1 without being reported, so
        /// callers can probe whether a file exists.
        /// </summary>
        private long GetDownloadSize(string svn, Actions action, bool noSvnException) {
            long retV = -1;
            _action = action;
            try {
                _suppressErrorHandler = noSvnException;
                SvnInfoEventArgs svnInfoArgs;
                if (Client.GetInfo(SvnTarget.FromString(svn), out svnInfoArgs)) {
                    retV = svnInfoArgs.RepositorySize;
                    // Queries made for GettingDownloadSizes leave out the correction because
                    // CalculateDownLoadSize adds it once to the whole sum.
                    if (action != Actions.GettingDownloadSizes) {
                        retV += SizeCorrection;
                    }
                }
            }
            catch (SvnException e) {
                NotifyError(e);
            }
            finally {
                _action = Actions.Idle;
                _suppressErrorHandler = false;
            }
            return retV;
        }

        /// <summary>
        /// An errored version info gives an empty readme without contacting the repository.
        /// </summary>
        public string GetReadMe(UpdateVersionInfo inf) {
            String retV = "";
            if (inf.Error == false) {
               retV = GetReadMe(inf.InfoFile);
            }
            return retV;
        }

        /// <summary>
        /// Replaces "&lt;lang&gt;" with the upper-case two-letter UI language, e.g.
        /// "readme_&lt;lang&gt;.txt" becomes "readme_DE.txt" under a German UI; if that size probe
        /// returns -1, it retries with "EN". Both probes suppress error reports, and the method
        /// returns "" when both fail or the user cancels.
        /// </summary>
        public string GetReadMe(string fileMask) {
           string retV = "";
           _downloadTempDir = null;
           _downloadToDir = null;
           if (String.IsNullOrEmpty(fileMask) == false) {
              _canceled = false;
              string myFileMask = fileMask.Replace("<lang>", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper());
              string svn = String.Format("{0}/{1}", _updateRepos, myFileMask);
              _downloadSize = 0;
              _downloadSize = GetDownloadSize(svn, Actions.GettingInfoSize, true);
              if (_downloadSize == -1) {
                 myFileMask = fileMask.Replace("<lang>", "EN");
                 svn = String.Format("{0}/{1}", _updateRepos, myFileMask);
                 _downloadSize = 0;
                 _downloadSize = GetDownloadSize(svn, Actions.GettingInfoSize, true);
              }
              if ((_canceled == false) && (_downloadSize > -1)) {
                 retV = DoGetReadMe(svn);
              }
              _downloadSize = 0;
           }
           return retV;
        }

        /// <summary>
        /// Exports the file to out.txt in a fresh temporary folder, reads all of its text and
        /// deletes the folder; any failure leaves the result as "".
        /// </summary>
        private string DoGetReadMe(string svn) {
           string retV = "";
           if (String.IsNullOrEmpty(svn) == false) {
              _action = Actions.GettingInfo;
              try {
                 string tempPath = SafeCreateTempDir();
                 if ((String.IsNullOrEmpty(tempPath) == false) && (Directory.Exists(tempPath))) {
                    string infoFile = String.Format("{0}\\{1}",tempPath, "out.txt");
                    if (Client.Export(SvnTarget.FromString(svn), infoFile)) {
                        if (File.Exists(infoFile)) {
                           using (StreamReader myReader = new StreamReader(infoFile)) {
                               retV = myReader.ReadToEnd(); 
                           }
                        }
                    }
                    DestroyDir(tempPath);
                 }
              }
              catch (SvnUpdateAccessException e) {
                  NotifyError(e);
              }
              catch (SvnException e) {
                  NotifyError(e);
              }
              catch (IOException e) {
                  NotifyError(e);
              }
              catch (OutOfMemoryException e) {
                  NotifyError(e);
              }
              finally {
                  _action = Actions.Idle;
              }
           }
           return retV;
        }

        /// <summary>
        /// Collects the download URLs and total size, checks free disk space, moves an existing
        /// target folder into a backup, recreates the target empty and exports every file into it.
        /// It returns true only when the download finished without being canceled; errors are
        /// reported through NotifyError.
        /// </summary>
        public bool DownloadUpdate(UpdateVersionInfo inf, String toPath) {
           bool retV = false;
           _canceled = false;
           _actDownloadFile = null;
           if ((inf.Error == false) && (String.IsNullOrEmpty(toPath) == false)) {
              String tempPath = null;
              bool restored = false;
              try {
                 List<String> downloads = new List<string>();
                 _downloadSize = CalculateDownLoadSize(inf, downloads);
                 if (_canceled == false) {
                     // The space check applies only to paths that begin with a drive root such as
                     // "C:\", and only when the drive query gives a nonzero Result; a total of
                     // 10,000 bytes needs more than 25,000 bytes free.
                     if (toPath.Length > 3) {
                        String drive = toPath.Substring(0, 3);
                        if (drive.EndsWith(":\\")) {
                           MyDriveInfoSystem driveInfo = MyDriveInfo.GetInfo(drive);
                           if (driveInfo.Result != 0) {
                              if (driveInfo.Free <= (_downloadSize*2.5)) {
                                  // Setting the step first makes NotifyError word the disk-space
                                  // failure as a download error.
                                  _action = Actions.GettingDownload;
                                  throw new IOException(WStrings.EXC_DISKSPACE);
                              }
                           } 
                        }
                     }
                     if (_canceled == false) {
                         // The old contents are copied into a backup folder before the target is
                         // deleted; restored = true means the backup must be put back unless the
                         // download gets past DoDownloadUpdate.
                         if (Directory.Exists(toPath)) {
                             tempPath = SafeCreateTempDir();
                             // Returning here still runs the finally block, where a null tempPath
                             // means there is nothing to restore or clean up.
                             if (tempPath == null) return retV;
                             CopyDirectory(toPath, tempPath);
                             DestroyDir(toPath);
                             _downloadTempDir = tempPath;
                             _downloadToDir = toPath;
                             restored = true;
                         }
                         // When the target did not exist, no backup is taken, so files from a
                         // canceled download stay in place.
                         Directory.CreateDirectory(toPath);
                         if (_canceled == false) {
                             DoDownloadUpdate(downloads, toPath);
                             restored = false;
                         }
                         // A canceled download restores the old contents; a finished one discards
                         // the backup. If DoDownloadUpdate throws, restored remains true and the
                         // finally block restores the backup.
                         restored = _canceled;
                         retV = (_canceled == false);
                    }
                }           
              }
              catch (IOException e) {
                 NotifyError(e);
              }    
              catch (UnauthorizedAccessException e) {
                  NotifyError(e);
              }
              catch (SvnUpdateAccessException e) {
                 NotifyError(e);
              }
              finally {
                  // Restore or cleanup failures are swallowed, and the step, cancel flag and
                  // current file are reset so that the next call starts idle.
                  try {
                      if (tempPath != null) {
                         if (restored) RestoreDownloadDir(); else
                         {
                           _downloadToDir = null;
                           _downloadTempDir = null;
                           DestroyDir(tempPath);
                         }
                      }
                  }
                  catch (IOException) {
                  }
                  catch (UnauthorizedAccessException) { 
                  }
                  finally {
                     _action = Actions.Idle;
                     _canceled = false;
                     _actDownloadFile = null;
                 }
              }           
           }
           return retV;
        }

       /// <summary>
       /// Replaces the target folder with the backup and then deletes the backup, but only when
       /// both folders exist; the fields are cleared even if copying throws.
       /// </summary>
       private void RestoreDownloadDir() {
          try {
              if ((String.IsNullOrEmpty(_downloadToDir) == false) && (Directory.Exists(_downloadToDir)) &&
                   (String.IsNullOrEmpty(_downloadTempDir) == false) && (Directory.Exists(_downloadTempDir))) {
                 DestroyDir(_downloadToDir);
                 Directory.CreateDirectory(_downloadToDir);
                 CopyDirectory(_downloadTempDir, _downloadToDir);
                 DestroyDir(_downloadTempDir);
              }
           }
           finally {
              _downloadToDir = null;
              _downloadTempDir = null;
           }
       }

        /// <summary>
        /// Exports each URL flat into toPath under its last path segment only, so
        /// "R/doc/readme_EN.txt" becomes toPath\readme_EN.txt; Export's return value is ignored.
        /// </summary>
        private void DoDownloadUpdate(IEnumerable<String> downloads, String toPath) {
            if ((downloads == null) || (String.IsNullOrEmpty(toPath)) || (Directory.Exists(toPath) == false)) return;
             
            _action = Actions.GettingDownload;
            _doDownloadProgress = 0;
            _doDownloadSaveProgress = 0;
            try {
                foreach (string download in downloads) {
                    // Tells TheClientProgress that a new file has begun, so that it carries
                    // forward the bytes already counted for earlier files.
                    _doDownloadFileStarted = true;
                    _actDownloadFile = null;
                    if (_canceled) break;
                    string fn = Path.GetFileName(download.Replace('/','\\'));
                    String outFn = String.Format("{0}\\{1}",toPath, fn);
                    _actDownloadFile = fn;
                    Client.Export(SvnTarget.FromString(download), outFn);
                } 
            }
            finally {
               _action = Actions.Idle;
            }
        }

        /// <summary>
        /// Adds the sizes of the update file, the version file and the matching info files, and
        /// appends their URLs to downloads in that order. For example, 9000 + 300 + 200 + 200 =
        /// 9700, plus the 1200 correction gives 10900; a failed single query adds -1 to the sum.
        /// </summary>
        private long CalculateDownLoadSize(UpdateVersionInfo inf, List<String> downloads) {
            long retV = -1;
            if (inf.Error == false) {
                long size = 0L;
                string svn = String.Format("{0}/{1}", _updateRepos, inf.UpdateFile);
                size += GetDownloadSize(svn, Actions.GettingDownloadSizes, false);
                downloads.Add(svn);
                svn = String.Format("{0}/{1}", _updateRepos, inf.VersionFile);
                size += GetDownloadSize(svn, Actions.GettingDownloadSizes, false);
                downloads.Add(svn);

                // The step is set here so that a failing GetList inside GetInfoFilesSizes is
                // reported as a size error.
                _action = Actions.GettingDownloadSizes;
                size += GetInfoFilesSizes(inf.InfoFile, downloads);
                _action = Actions.Idle;
                retV = size;
                retV += SizeCorrection;
            }
            return retV;
        }

        /// <summary>
        /// Lists the repository folder of the info mask and selects the files that match it. With
        /// "&lt;lang&gt;", the names must be the prefix, any two characters and the postfix:
        /// "readme_&lt;lang&gt;.txt" gives prefix "readme_", postfix ".txt" and infoLength 11, so
        /// it matches 13-character names such as "readme_DE.txt". Without "&lt;lang&gt;", only the
        /// exact name matches.
        /// </summary>
        private long GetInfoFilesSizes(string infoFile, List<String> downloads) {
            long retV = 0;
            if (String.IsNullOrEmpty(infoFile) == false) {
                long size = 0L;
                const String LangMask = "<lang>";
                // The mask's folder part with "<lang>" removed; a null result becomes "", and the
                // listing then targets the repository root, because TrimEnd strips the trailing
                // slash.
                string repoPath = Path.GetDirectoryName(infoFile.Replace('/', '\\').Replace(LangMask, ""));
                if (repoPath == null) repoPath = "";
                string prefix = null;
                string postfix = null;
                bool langCheck = false;
                int p = infoFile.IndexOf(LangMask, StringComparison.Ordinal);
                int infoLength = 0;
                if (p >= 0) {
                    prefix = infoFile.Substring(0, p);
                    infoLength += prefix.Length;
                    postfix = infoFile.Substring(p + LangMask.Length);
                    infoLength += postfix.Length;
                    langCheck = true;
                }
                repoPath = String.Format("{0}/{1}", _updateRepos, repoPath).TrimEnd('/');
                string svn = repoPath;
                Collection<SvnListEventArgs> list;
                if (Client.GetList(SvnTarget.FromString(svn), out list)) {
                    foreach (SvnListEventArgs entry in list) {
                        if (entry.Entry.NodeKind == SvnNodeKind.File) {
                            if (((langCheck) && (entry.Path.StartsWith(prefix) && entry.Path.EndsWith(postfix) && (entry.Path.Length == (infoLength+2)))) || (entry.Path == infoFile)) {
                               svn = String.Format("{0}/{1}", repoPath, entry.Path);
                               size += GetDownloadSize(svn, Actions.GettingDownloadSizes, false);
                               downloads.Add(svn);
                            }
                        }
                    }
                }
                retV = size;
            }
            return retV;
        }

        /// <summary>
        /// Returns a new ticks-based folder, or, if that name already exists, empties it of files
        /// (its subfolders stay) and reuses it. On failure it reports an error whose text depends
        /// on whether creating or emptying failed, and returns null, which callers check for.
        /// </summary>
        private string SafeCreateTempDir() {
           string retV = null;
           string dir = CreateTempDirName();
           string inf = WStrings.EXC_CREATETEMP;
           try {
             if (Directory.Exists(dir)) {
                inf = WStrings.EXC_FREETEMP;
                string[] files = Directory.GetFiles(dir);
                foreach (string file in files) {
                   File.SetAttributes(file, FileAttributes.Normal);
                   File.Delete(file);
                }
                retV = dir;
             } else {
                Directory.CreateDirectory(dir);
                retV = dir;
             }                
           }
           catch (IOException e) {
             NotifyError(new SvnUpdateAccessException(inf, e));
           }
           catch (ArgumentException e) {
             NotifyError(new SvnUpdateAccessException(inf, e));
           }
           catch (NotSupportedException e) {
             NotifyError(new SvnUpdateAccessException(inf, e));
           }

           catch (UnauthorizedAccessException e) {
             NotifyError(new SvnUpdateAccessException(inf, e));
           }
           return retV;
        }

        /// <summary>
        /// Recursive delete that first clears file attributes so that read-only files can be
        /// removed; all listed failures are swallowed, so the folder may be left partly deleted.
        /// </summary>
        private void DestroyDir(string dir) { 
            try {
               if (Directory.Exists(dir)) {
                    string[] dirs = Directory.GetDirectories(dir);    
                    foreach (string d in dirs) {
                        DestroyDir(d);
                    }
                    dirs = Directory.GetFiles(dir);             
                    foreach (string file in dirs) {
                       File.SetAttributes(file, FileAttributes.Normal);
                       File.Delete(file);
                    }     
                    Directory.Delete(dir, true);
                }
            }
            catch (IOException) {
            }
            catch (ArgumentException) {
            }
            catch (NotSupportedException) {
            }
            catch (UnauthorizedAccessException) {
            }
        }

        /// <summary>
        /// Drops the trailing backslash from the temp path unless the path is exactly two
        /// characters beginning with a backslash; "C:\Temp\" becomes "C:\Temp\SvnUpdateTmp"
        /// followed by the tick count.
        /// </summary>
        private string CreateTempDirName() {
           String retV = Path.GetTempPath().Trim();
           if (retV.EndsWith("\\", StringComparison.Ordinal) && ((retV.StartsWith("\\", StringComparison.Ordinal) == false) || (retV.Length != 2))) {
              retV = retV.TrimEnd('\\');
           }
           string subdir = String.Format(TempDir, DateTime.Now.Ticks);
           retV = String.Format("{0}{1}", retV, subdir);
           return retV;
        }

        /// <summary>
        /// Recursive copy that overwrites existing files and does nothing unless both folders
        /// exist; each subfolder is created before the recursive call because that call also
        /// requires its destination to exist.
        /// </summary>
        private void CopyDirectory(string fromPath, string toPath) {
            if ((String.IsNullOrEmpty(fromPath) == false) && (String.IsNullOrEmpty(toPath) == false) && Directory.Exists(fromPath) && Directory.Exists(toPath)) {
                String[] dirs = Directory.GetDirectories(fromPath);
                foreach (String dir in dirs) {
                    String dirName = Path.GetFileName(dir);
                    String outDir = String.Format("{0}{1}{2}", toPath, Path.DirectorySeparatorChar, dirName);
                    Directory.CreateDirectory(outDir);
                    CopyDirectory(dir, outDir);
                }
                dirs = Directory.GetFiles(fromPath);
                foreach (String file in dirs) {
                    String fileName = Path.GetFileName(file);
                    String outFile = String.Format("{0}{1}{2}", toPath, Path.DirectorySeparatorChar, fileName);
                    File.Copy(file, outFile, true);
                }
            }
        }

        /// <summary>
        /// Raised by NotifyError; a handler's Cancel value becomes _canceled, and when there is no
        /// subscriber the error is thrown instead.
        /// </summary>
        public event EventHandler<SvnUpdateErrorEventArgs> Error;

        /// <summary>
        /// Raised for each SharpSvn processing event; the handler's Cancel value overwrites
        /// _canceled.
        /// </summary>
        public event EventHandler<SvnUpdateProcessingEventArgs> Processing;

        /// <summary>
        /// Reports cumulative bytes against _downloadSize, and only while that total is not
        /// negative.
        /// </summary>
        public event EventHandler<SvnUpdateProgressEventArgs> Progress;

        /// <summary>
        /// Base URL that relative repository paths are joined to with "/".
        /// </summary>
        public string UpdateRepository {
            private get { return _updateRepos; }
            set { _updateRepos = value; }
        }

        /// <summary>
        /// Read by the authentication callbacks at the moment they run, so a change takes effect
        /// even after the client exists.
        /// </summary>
        public string User {
            private get { return _user; }
            set { _user = value; }
        }
        
        public string Password {
            private get { return _passwd; }
            set { _passwd = value; }
        }

        /// <summary>
        /// The SharpSvn client is not created here; the Client property creates it on first use.
        /// </summary>
        public SvnUpdateAccess(String updateRepos, String user, String password){
            _updateRepos = updateRepos;
            _user = user;
            _passwd = password;
        }

        private String _updateRepos;
        private String _user;
        private String _passwd;
        private String _downloadTempDir;
        private String _downloadToDir;
        private SvnClient _theClient;

        /// <summary>
        /// The step in progress; CreateErrorMessage and CreateInfoString choose their texts from
        /// it.
        /// </summary>
        private enum Actions {
            Idle,
            GettingVersionSize,
            GettingVersion,
            GettingInfoSize,
            GettingInfo,
            GettingDownloadSizes,
            GettingDownload
        };

        private Actions _action;
        private bool _canceled = false;
        /// <summary>
        /// Name of the file being exported, used in download error and status texts.
        /// </summary>
        private String _actDownloadFile;

        /// <summary>
        /// Bytes completed by earlier files, and the last cumulative value that was reported.
        /// </summary>
        private long _doDownloadProgress, _doDownloadSaveProgress;
        private bool _doDownloadFileStarted = false;

        private SvnClient Client {
            get {
                if (_theClient == null) {
                    InitClient();
                }
                return _theClient;
            }
        }
        /// <summary>
        /// Attaches credential, progress, processing, error and cancel handlers; the certificate
        /// and server-trust handlers leave their event arguments unchanged.
        /// </summary>
        private void InitClient() {
            if (_theClient != null) return;
            _theClient = new SvnClient();
            _theClient.Authentication.UserNameHandlers += Authentication_UserNameHandlers;
            _theClient.Authentication.UserNamePasswordHandlers += Authentication_UserNamePasswordHandlers;
            _theClient.Authentication.SslClientCertificateHandlers += Authentication_SslClientCertificateHandlers;
            _theClient.Authentication.SslClientCertificatePasswordHandlers += Authentication_SslClientCertificatePasswordHandlers;
            _theClient.Authentication.SslServerTrustHandlers += Authentication_SslServerTrustHandlers;
            _theClient.Progress += new EventHandler<SvnProgressEventArgs>(TheClientProgress);
            _theClient.Processing += new EventHandler<SvnProcessingEventArgs>(TheClientProcessing);
            _theClient.SvnError += new EventHandler<SvnErrorEventArgs>(TheClientSvnError);
            _theClient.Cancel += new EventHandler<SvnCancelEventArgs>(TheClientCancel);
       }

        /// <summary>
        /// During a download, each file's byte count is offset by the bytes of the earlier files.
        /// If the first file ends at 4000 and the second file's first event reports 500, Progress
        /// receives 4500.
        /// </summary>
        private void TheClientProgress(object sender, SvnProgressEventArgs e) {
            String info = CreateInfoString();
            if ((Progress != null) && (_downloadSize >= 0)) {
                long p = e.Progress;
                if (_action == Actions.GettingDownload) {
                    if (_doDownloadFileStarted) {
                        _doDownloadProgress = _doDownloadSaveProgress;
                        _doDownloadFileStarted = false;
                    }
                    p = e.Progress + _doDownloadProgress;
                    _doDownloadSaveProgress = p;
                }
                Progress(this, new SvnUpdateProgressEventArgs(info, p, _downloadSize));
            }
        }

        private void TheClientProcessing(object sender, SvnProcessingEventArgs e) {
            if (Processing != null) {
                SvnUpdateProcessingEventArgs args = new SvnUpdateProcessingEventArgs(CreateInfoString());
                Processing(this, args);
                _canceled = args.Cancel;
            }
        }

        /// <summary>
        /// Reports the error, then asks SharpSvn to cancel the command if the user has canceled.
        /// </summary>
        private void TheClientSvnError(object sender, SvnErrorEventArgs e) {
            if (e != null) {
                NotifyError(e.Exception);
                e.Cancel = _canceled;
            }
        }

        /// <summary>
        /// The message is chosen from the current _action; with suppression on, the error is only
        /// packed into args and not passed on.
        /// </summary>
        private SvnUpdateErrorEventArgs NotifyError(Exception e) {
            SvnUpdateErrorEventArgs args = new SvnUpdateErrorEventArgs(CreateErrorMessage(), e);
            if (_suppressErrorHandler == false) {
                if (Error != null) {
                    Error(this, args);
                    _canceled = args.Cancel;
                } else {
                    throw new SvnUpdateAccessException(CreateErrorMessage(), e);
                }
            }
            return args;
        }

        /// <summary>
        /// SharpSvn polls this callback, and returning true aborts the running command.
        /// </summary>
        private void TheClientCancel(object sender, SvnCancelEventArgs e) {
            e.Cancel = _canceled;
        }

        void Authentication_SslServerTrustHandlers(object sender, SvnSslServerTrustEventArgs e) {
        }

        void Authentication_SslClientCertificatePasswordHandlers(object sender, SvnSslClientCertificatePasswordEventArgs e) {
        }

        void Authentication_SslClientCertificateHandlers(object sender, SvnSslClientCertificateEventArgs e) {
        }

        void Authentication_UserNamePasswordHandlers(object sender, SvnUserNamePasswordEventArgs e) {
            e.UserName = _user;
            e.Password = _passwd;
        }

        void Authentication_UserNameHandlers(object sender, SvnUserNameEventArgs e) {
            e.UserName = _user;
        }

        /// <summary>
        /// Maps the current step to a message; Idle and any other value give the unknown string.
        /// </summary>
        private string CreateErrorMessage() {
            String retV = WStrings.UNKOWN_STRING;
            switch (_action) {
                case Actions.GettingVersionSize:
                case Actions.GettingVersion:
                    retV = WStrings.ERR_GETVERSION; break;
                case Actions.GettingInfoSize:
                case Actions.GettingInfo:
                    retV = WStrings.ERR_GETINFO; break;
                case Actions.GettingDownloadSizes:
                    retV = WStrings.ERR_GETOVERALLSIZE; break;
                case Actions.GettingDownload:
                    retV = String.IsNullOrEmpty(_actDownloadFile) ? WStrings.ERR_DONWLOAD : String.Format(WStrings.ERR_DOWNLOADFILE, _actDownloadFile); break;
            }
            return retV;
        }

        /// <summary>
        /// Status text for Progress and Processing, naming the current file while a download runs.
        /// </summary>
        private string CreateInfoString() {
            String retV;
            switch (_action) {
                case Actions.GettingVersionSize:
                case Actions.GettingInfoSize:
                case Actions.GettingDownloadSizes:
                  retV = WStrings.GETTING_SIZE; break;                
                case Actions.GettingVersion:
                  retV = WStrings.GETTING_VERSION; break;
                case Actions.GettingInfo:
                  retV = WStrings.GETTING_INFO; break;
                case Actions.GettingDownload:
                  retV = String.IsNullOrEmpty(_actDownloadFile) ? WStrings.GETTING_DOWNLOAD : String.Format(WStrings.GETTING_DOWNLOADFILE, _actDownloadFile); break;
                default:
                  retV = WStrings.UNKOWN_STRING; break;
            }
            return retV;
        }

        /// <summary>
        ///get rid of the unmanaged resources
        /// </summary>
        public void Dispose() {
            if (_theClient != null) {
                _theClient.Dispose();
            }
            GC.SuppressFinalize(this);
        }
    }
}
