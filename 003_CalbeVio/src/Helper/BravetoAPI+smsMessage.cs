/*
 * Represents one SMS or MMS message as both a SQLite row keyed by messageId and a bindable item.
 * Most properties follow one pattern: the setter returns early on an equal value, otherwise stores
 * it and raises PropertyChanged with the property name, so only real changes reach bindings.
 * Setting messageText also recomputes messageColor from URL and email checks, and mSortDate is
 * derived from messageDate on every read; both carry Ignore so SQLite stores neither. The
 * remaining flags, paths and progress values describe how attachments are shown and downloaded,
 * and are set by callers rather than derived here.
 */
using System;
using System.ComponentModel;
using NLog;
using CalbeVio.Validators;
using SQLite;

namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public partial class smsMessage : INotifyPropertyChanged
        {
            private long fzk;
            private long fzl;
            private bool fzm;
            private bool multipleImagesVisibility;
            private bool fzn;
            private string multiImagePath;
            private bool contactsTextVisiblity;
            private string vCard;
            private byte[] contactImage;

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged for the named property if anyone subscribed; any exception a
            /// handler throws is caught and logged, so a failing subscriber never escapes into the
            /// setter that called this.
            /// </summary>
            public void OnPropertyChanged(string propertyName)
            {
                try
                {
                    // Null means no subscribers; the check avoids invoking a null delegate, which
                    // would otherwise throw and be logged on every change.
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }


            /// <summary>
            /// for all unsupported files unknown files
            /// </summary>
            private  bool unSupportedFileVisible;
            /// <summary>
            /// Independent of the image, audio, video and files flags; setting it does not clear
            /// them, so callers switch the others off themselves.
            /// </summary>
            public bool UnSupportedFileVisible
            {
                get { return unSupportedFileVisible; }
                set
                {
                    if (unSupportedFileVisible == value)
                        return;
                    unSupportedFileVisible = value;
                    OnPropertyChanged("UnSupportedFileVisible");
                }
            }

            private int _threadid;
            /// <summary>
            /// Id of the conversation this message belongs to; it is an ordinary column, not the
            /// key.
            /// </summary>
            public int threadId
            {
                get { return _threadid; }
                set
                {
                    if (_threadid == value)
                        return;
                    _threadid = value;
                    OnPropertyChanged("threadId");
                }
            }

            private int _messageId;
            /// <summary>
            /// sqlite-net primary key, so two messages with the same messageId map to one row.
            /// </summary>
            [PrimaryKey]
            public int messageId
            {
                get { return _messageId; }
                set
                {
                    if (_messageId == value)
                        return;
                    _messageId = value;
                    OnPropertyChanged("messageId");
                }
            }

            private string _messageDate;
            /// <summary>
            /// Kept as a string; mSortDate converts it through ConvertAPIDateTimeToDateTime each
            /// time it is read.
            /// </summary>
            public string messageDate
            {
                get { return _messageDate; }
                set
                {
                    if (String.Equals(_messageDate, value))
                        return;
                    _messageDate = value;

                    OnPropertyChanged("messageDate");
                }
            }

            private string _messageDirection;

            public string messageDirection
            {
                get { return _messageDirection; }
                set
                {
                    if (String.Equals(_messageDirection, value))
                        return;
                    _messageDirection = value;
                    OnPropertyChanged("messageDirection");
                }
            }

            private bool isContacts;
            public bool IsContacts
            {
                get
                {
                    return isContacts;
                }
                set
                {
                    if (isContacts == value)
                        return;
                    isContacts = value;
                    OnPropertyChanged("IsContacts");
                }
            }//IsContact

            private string messageColorValue;
            /// <summary>
            /// Ignore keeps the color out of the SQLite table; it is rebuilt whenever messageText
            /// is assigned, including when a loaded row has its text set.
            /// </summary>
            [Ignore]
            public string messageColor
            {
                get { return messageColorValue; }
                set
                {
                    if (String.Equals(messageColorValue, value))
                        return;
                    messageColorValue = value;
                    OnPropertyChanged("messageColor");
                }
            }

            private string _messageText;
            public string messageText
            {
                get { return _messageText; }
                set
                {
                    // The string == operator compares content, so assigning the same text again
                    // returns before the color is recomputed.
                    if (_messageText == value)
                        return;
                    _messageText = value;

                    OnPropertyChanged("messageText");
                    //Check whether the text is an url or email and set color accordingly
                    var check = (URLOrEmailValidator.IsValidUrl(_messageText) || URLOrEmailValidator.IsValidEmail(_messageText)) ? true : false;
                    messageColor = (check) ? "#0066CC" : "#000000";
                }
            }

            private bool isURLText; // to check text type e.g. It may be an URL or Email address. for future use

            /// <summary>
            /// Not touched by the messageText setter, so it stays false even when the text is
            /// colored as a URL or email, unless a caller sets it.
            /// </summary>
            public bool IsURLText
            {
                get { return isURLText; }
                set
                {
                    if (isURLText == value)
                        return;
                    isURLText = value;
                    OnPropertyChanged("IsURLText");
                }
            }

            private string _autoReply;
            public string autoReply
            {
                get { return _autoReply; }
                set
                {
                    // Static String.Equals, so null and empty count as different and switching
                    // between them notifies.
                    if (String.Equals(_autoReply, value))
                        return;
                    _autoReply = value;

                    OnPropertyChanged("autoReply");
                }
            }

            /// <summary>
            /// Kept as one string however many links it holds; turning it into ImageURL, AudioURL
            /// or MultiImagePath is left to callers.
            /// </summary>
            private string _mmsLinks;
            public string mmsLinks
            {
                get { return _mmsLinks; }
                set
                {
                    if (_mmsLinks == value)
                        return;
                    _mmsLinks = value;

                    OnPropertyChanged("mmsLinks");
                }
            }

            /// <summary>
            /// Plain auto-properties without change notification, so a view bound to them will not
            /// refresh if they change after binding.
            /// </summary>
            public string virtualnumber { get; set; }
            public string virtualnumber_E164 { get; set; }

            private string multipleImageCount;
            /// <summary>
            /// Held as a string, not a number, so the caller formats the count; equality is by
            /// text, so "2" and "02" count as different.
            /// </summary>
            public string MultipleImageCount
            {
                get
                {
                    return multipleImageCount;
                }
                set
                {
                    if (String.Equals(multipleImageCount, value))
                        return;

                    multipleImageCount = value;
                    OnPropertyChanged("MultipleImageCount");
                }
            }

            private string imageUrl;

            /// <summary>
            /// ImageURL and AudioURL only store what callers give them and raise a change; nothing
            /// here checks that the string is a usable link.
            /// </summary>
            public string ImageURL
            {
                get
                {
                    return imageUrl;
                }
                set
                {
                    if (String.Equals(imageUrl, value))
                        return;
                    imageUrl = value;
                    OnPropertyChanged("ImageURL");
                }
            }

            private string audioUrl;
            public string AudioURL
            {
                get
                {
                    return audioUrl;
                }
                set
                {
                    if (String.Equals(audioUrl, value))
                        return;
                    audioUrl = value;
                    OnPropertyChanged("AudioURL");
                }
            }

            private bool isMultipleImage;

            /// <summary>
            /// IsMultipleImage and IsIndividualImage are separate flags; nothing here keeps them
            /// exclusive, so whoever sets one must clear the other.
            /// </summary>
            public bool IsMultipleImage
            {
                get
                {
                    return isMultipleImage;
                }
                set
                {
                    if (isMultipleImage == value)
                        return;
                    isMultipleImage = value;
                    OnPropertyChanged("IsMultipleImage");
                }
            }

            private bool isIndividualImage;
            public bool IsIndividualImage
            {
                get
                {
                    return isIndividualImage;
                }

                set
                {
                    if (isIndividualImage == value)
                        return;
                    isIndividualImage = value;
                    OnPropertyChanged("IsIndividualImage");
                }
            }

            private bool videoVisible;
            /// <summary>
            /// Visibility flags for video, audio, image and files are independent booleans; several
            /// can be true at once unless callers clear the others.
            /// </summary>
            public bool VideoVisible
            {
                get { return videoVisible; }
                set
                {
                    if (videoVisible == value)
                        return;
                    videoVisible = value;
                    OnPropertyChanged("VideoVisible");
                }
            }

            private bool audioVisible;
            public bool AudioVisible
            {
                get
                {
                    return audioVisible;
                }

                set
                {
                    if (audioVisible == value)
                        return;
                    audioVisible = value;
                    OnPropertyChanged("AudioVisible");
                }
            }

            private bool imageVisible;
            public bool ImageVisible
            {
                get { return imageVisible; }
                set
                {
                    if (imageVisible == value)
                        return;
                    imageVisible = value;
                    OnPropertyChanged("ImageVisible");
                }
            }

            private bool filesVisible;

            public bool FilesVisible
            {
                get { return filesVisible; }
                set
                {
                    if (filesVisible == value)
                        return;
                    filesVisible = value;
                    OnPropertyChanged("FilesVisible");
                }
            }

            /// <summary>
            /// ProgressBusy, ProgressVisiblity, ProgressValue and DownloadPlaceholder are
            /// independent; a download routine must set each of them as it starts and finishes.
            /// </summary>
            private bool progressBusy;
            //UI use ,To show Loading progress while downloading files.
            public bool ProgressBusy
            {
                get
                {
                    return progressBusy;
                }

                set
                {
                    if (progressBusy == value)
                        return;
                    progressBusy = value;
                    OnPropertyChanged("ProgressBusy");
                }
            }

            private bool progressVisiblity;
            //UI use ,to show icon on file after complete downloading
            public bool ProgressVisiblity
            {
                get
                {
                    return progressVisiblity;
                }
                set
                {
                    if (progressVisiblity == value)
                        return;
                    progressVisiblity = value;
                    OnPropertyChanged("ProgressVisiblity");
                }
            }

            private double progressValue;
            /// <summary>
            /// UI use to show progress when downloading 
            /// </summary> 
            public double ProgressValue
            {
                get
                {
                    return progressValue;
                }
                set
                {
                    // Exact double comparison: repeated reports of the same progress raise
                    // nothing, while any tiny difference notifies.
                    if (progressValue == value)
                        return;
                    progressValue = value;
                    OnPropertyChanged("ProgressValue");
                }
            }

            private bool downloadPlaceholder;

            /// <summary>
            /// UI use to show placeholder when then image is still not dowmloaded or still downloading
            /// </summary>
            public bool DownloadPlaceholder
            {
                get
                {
                    return downloadPlaceholder;
                }

                set
                {
                    if (downloadPlaceholder == value)
                        return;

                    downloadPlaceholder = value;
                    OnPropertyChanged("DownloadPlaceholder");
                }
            }

            /// <summary>
            /// Its backing field multiImagePath is declared with the other fields at the top of the
            /// class.
            /// </summary>
            public string MultiImagePath
            {
                get { return multiImagePath; }
                set
                {
                    if (String.Equals(multiImagePath, value))
                        return;
                    multiImagePath = value;
                    OnPropertyChanged("MultiImagePath");
                }
            }

            private bool _showDateHolder;
            /// <summary>
            /// Flag for showing a date holder with this message; nothing here computes it from
            /// messageDate, so the code that orders messages must set it.
            /// </summary>
            public bool showDateHolder
            {
                get { return _showDateHolder; }
                set
                {
                    if (_showDateHolder == value)
                        return;
                    _showDateHolder = value;
                    OnPropertyChanged("showDateHolder");
                }
            }

            /// <summary>
            /// Ignore keeps this out of the table; it is read-only and re-parsed from messageDate
            /// on every access, so sorting many messages parses each date repeatedly.
            /// </summary>
            [Ignore]
            public DateTime mSortDate => ConvertAPIDateTimeToDateTime(messageDate);

            double _tempprogressValue;
            /// <summary>
            /// A second progress value kept apart from ProgressValue, with the same exact-equality
            /// check; nothing here copies one into the other.
            /// </summary>
            public double tempprogressValue
            {
                get
                {
                    return _tempprogressValue;
                }
                set
                {
                    if (_tempprogressValue == value)
                        return;
                    _tempprogressValue = value;
                    OnPropertyChanged("tempprogressValue");

                }
            }           

        }//smsMessage
    }//class
}
