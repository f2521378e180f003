/*
 * Adds bindable UI state to a call activity record: the number shown, the voicemail transcription
 * text, and flags that drive audio progress, transcription display and caller ID editing. Each
 * setter skips equal values and otherwise stores the new value and raises a change event named
 * after the public property, so views refresh only on real changes.
 */
using System;
using System.ComponentModel;
using NLog;

namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public partial class activityRecord : INotifyPropertyChanged
        {
            /// <summary>
            /// Static, so all records share one NLog logger named after the enclosing class.
            /// </summary>
            static readonly Logger Logger = LogManager.GetCurrentClassLogger();
            private string _displayNumber;

            public string DisplayNumber
            {
                get { return _displayNumber; }
                set
                {
                    if (String.Equals(_displayNumber, value))
                        return;

                    _displayNumber = value;
                    OnPropertyChanged("DisplayNumber");
                }
            }

            public string transcription
            {
                get { return _transcription; }
                set
                {
                    // String.Equals treats two nulls as equal, so resetting an absent
                    // transcription to null raises nothing.
                    if (String.Equals(_transcription, value))
                        return;

                    _transcription = value;
                    OnPropertyChanged("transcription");

                }
            }

            /// <summary>
            /// UI use to display progress bar or not
            /// </summary> 
            public bool AudioInProgress
            {
                get
                {
                    return audioInProgress;
                }
                set
                {
                    if (audioInProgress == value)
                        return;
                    audioInProgress = value;
                    OnPropertyChanged("AudioInProgress");
                }
            }

            /// <summary>
            /// UI use to display transcription progress or not
            /// </summary> 
            public bool TranscriptionGrid
            {
                get
                {
                    return transcriptionGrid;
                }
                set
                {
                    if (transcriptionGrid == value)
                        return;
                    transcriptionGrid = value;
                    OnPropertyChanged("TranscriptionGrid");
                }
            }

            /// <summary>
            /// UI use ,pass transcription
            /// </summary>
            public string TranscriptionUIText
            {
                get
                {
                    return transcriptionUIText;
                }
                set
                {
                    // Setting TranscriptionUIText does not change transcription or
                    // TranscriptionGrid; each of the three must be assigned on its own for the
                    // view to show new text.
                    if (String.Equals(transcriptionUIText, value))
                        return;
                    transcriptionUIText = value;
                    OnPropertyChanged("TranscriptionUIText");
                }
            }
            /// <summary>
            /// Flag for allowing caller ID editing; as a bool it starts false, so editing stays off
            /// until a caller sets it.
            /// </summary>
            public bool CallerIDEditable
            {
                get
                {
                    return callerIDEditable;
                }
                set
                {
                    if (callerIDEditable == value)
                        return;
                    callerIDEditable = value;
                    OnPropertyChanged("CallerIDEditable");
                }
            }
        }//activityRecord
    }//class
}
