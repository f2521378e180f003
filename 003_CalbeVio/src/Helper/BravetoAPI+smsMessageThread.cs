/*
 * Represents one conversation thread as a SQLite row and a bindable list item: the numbers on each
 * side, the last message's text, date and direction, and display state such as color, text
 * decoration and a new-message flag. Every notifying setter returns early on an equal value,
 * otherwise stores it and raises PropertyChanged through OnPropertyChanged, which logs and
 * swallows any exception a handler throws. The table key is updateId, not threadId, so rows are
 * distinct per update id and the same thread id may appear in more than one row.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using NLog;
using SQLite;
using Xamarin.Forms;

namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class smsMessageThread : INotifyPropertyChanged
        {
            /// <summary>
            /// Static, so all threads share one NLog logger named after this class.
            /// </summary>
            static readonly Logger Logger = LogManager.GetCurrentClassLogger();
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Handler exceptions are caught and logged here, so a failing subscriber never stops
            /// the setter that raised the change.
            /// </summary>
            public void OnPropertyChanged(string propertyName)
            {
                try
                {
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }

            private int threadid;

             
            /// <summary>
            /// Ordinary column; lookups by thread must query on it, since it is not the key.
            /// </summary>
            public int threadId 
            {
                get { return threadid; }
                set
                {
                    if (threadid == value)
                        return;
                    threadid = value;
                    OnPropertyChanged("threadId");
                }
            }


            private int _updateId;
            /// <summary>
            /// PrimaryKeyAttribute is the same sqlite-net attribute as PrimaryKey; a second object
            /// with an equal updateId refers to the same row.
            /// </summary>
            [PrimaryKeyAttribute]
            public int updateId
            {
                get { return _updateId; }
                set
                {                    
                    if (_updateId == value)
                        return;

                    _updateId = value;
                    OnPropertyChanged("updateId");                    
                }
            }

            private int _accountNo;
            /// <summary>
            /// Int comparison: on a fresh object setting 0 raises nothing, since the field already
            /// holds 0.
            /// </summary>
            public int accountNo
            {
                get { return _accountNo; }
                set
                {
                    if (_accountNo == value)
                        return;

                    _accountNo = value;
                    OnPropertyChanged("accountNo");

                }
            }

            private string _lookupKey;
            public string lookupKey
            {
                get { return _lookupKey; }
                set
                {
                    if (String.Equals(_lookupKey, value))
                        return;

                    _lookupKey = value;
                    OnPropertyChanged("lookupKey");

                }
            }

            private string _publicNumber;
            public string publicNumber
            {
                get { return _publicNumber; }
                set
                {
                    if (String.Equals(_publicNumber, value))
                        return;

                    _publicNumber = value;
                    OnPropertyChanged("publicNumber");

                }
            }

            private string _destinationNumber;
            public string destinationNumber
            {
                get { return _destinationNumber; }
                set
                {
                    // Numbers are compared as plain text, so the same number written in two
                    // formats counts as a change and notifies.
                    if (String.Equals(_destinationNumber, value))
                        return;

                    _destinationNumber = value;
                    OnPropertyChanged("destinationNumber");

                }
            }

            private string _lastMessageDirection;
            public string lastMessageDirection
            {
                get { return _lastMessageDirection; }
                set
                {
                    // Direction is kept as text; String.Equals is case-sensitive, so differing
                    // case counts as a change.
                    if (String.Equals(_lastMessageDirection, value))
                        return;

                    _lastMessageDirection = value;
                    OnPropertyChanged("lastMessageDirection");

                }
            }

            private string _lastMessageDate;
            public string lastMessageDate
            {
                get { return _lastMessageDate; }
                set
                {
                    if (String.Equals(_lastMessageDate, value))
                        return;

                    _lastMessageDate = value;
                    OnPropertyChanged("lastMessageDate");

                }
            }

            private string _lastMassageText;
            /// <summary>
            /// The SQLite column takes this exact property name and the change event uses the same
            /// literal, so a rename must update both.
            /// </summary>
            public string lastMassageText
            {
                get { return _lastMassageText; }
                set
                {
                    if (String.Equals(_lastMassageText, value))
                        return;

                    _lastMassageText = value;
                    OnPropertyChanged("lastMassageText");

                }
            }

            private string _pnAlias;
            public string pnAlias
            {
                get { return _pnAlias; }
                set
                {
                    if (String.Equals(_pnAlias, value))
                        return;

                    _pnAlias = value;
                    OnPropertyChanged("pnAlias");

                }
            }

            private string _callerIdName;
            public string callerIdName
            {
                get { return _callerIdName; }
                set
                {
                    if (String.Equals(_callerIdName, value))
                        return;

                    _callerIdName = value;
                    OnPropertyChanged("callerIdName");

                }
            }

            // COLORS START HERE

            private string _lastMessageColor = "Black";
            /// <summary>
            /// Starts as Black rather than null, so a thread never given a color still reports
            /// Black; setting Black again raises nothing.
            /// </summary>
            public string lastMessageColor
            {
                get { return _lastMessageColor; }
                set
                {
                    if (String.Equals(_lastMessageColor, value))
                        return;

                    _lastMessageColor = value;
                    OnPropertyChanged("lastMessageColor");

                }
            }

            /// <summary>
            /// Xamarin.Forms TextDecorations is a flags enum compared with ==, so switching from
            /// None to Strikethrough notifies while reassigning Strikethrough does not.
            /// </summary>
            private TextDecorations messageTextDecorations;

            //using to strike out messages for MMS messages which have neither images nor audio
            public TextDecorations MessageTextDecorations
            {
                get
                {
                    return messageTextDecorations;
                }
                set
                {
                    if (messageTextDecorations == value)
                        return;

                    messageTextDecorations = value;
                    OnPropertyChanged("MessageTextDecorations");
                }
            }

            private bool hasNewMessage;

            /// <summary>
            /// Starts false; nothing here sets it when the last-message fields change, so callers
            /// raise and clear it themselves.
            /// </summary>
            public bool HasNewMessage
            {
                get
                {
                    return hasNewMessage;
                }
                set
                {
                    if (hasNewMessage == value)
                        return;

                    hasNewMessage = value;
                    OnPropertyChanged("HasNewMessage");
                }
            }

        }//smsMessageThread
    }//class
}
