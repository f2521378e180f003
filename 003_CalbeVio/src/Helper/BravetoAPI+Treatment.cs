/*
 * Represents one routing treatment as a bindable item: each property keeps its value in a backing
 * field and announces changes through the notification method inherited from ViewModelBase. Every
 * setter returns early when the new value equals the current one, so assigning the same value
 * twice raises no notification and bound views do not refresh needlessly. Only the delete flag
 * starts with a non-default value, so the delete option begins enabled.
 */
using System;
using CalbeVio.ViewModels.Base;

namespace CalbeVio.Helper
{
    public partial class BravetoAPI
    {
        public class Treatment : ViewModelBase
        {
            /// <summary>
            /// Starts true, so every new treatment offers delete until deleteEnabled is set false;
            /// this field is read and written only through deleteEnabled.
            /// </summary>
            bool deleteenabled = true;
            private int _seqNo;
            public int seqNo
            {
                get { return _seqNo; }
                set
                {
                    if (_seqNo == value)
                        return;

                    _seqNo = value;
                    OnPropertyChanged("seqNo");

                }
            }

            private string _id;
            public string id
            {
                get { return _id; }
                set
                {
                    // The static String.Equals treats two nulls as equal and null against text as
                    // different, so clearing an already-null id is a no-op while null to empty
                    // string still notifies.
                    if (String.Equals(_id, value))
                        return;

                    _id = value;
                    // The name passed must match the property name exactly, since bound views
                    // match change events by that string; renaming the property means changing
                    // this literal too.
                    OnPropertyChanged("id");

                }
            }

            private string _description;
            public string description
            {
                get { return _description; }
                set
                {
                    if (String.Equals(_description, value))
                        return;

                    _description = value;
                    OnPropertyChanged("description");

                }
            }

            private bool _isWebPhone;
            public bool isWebPhone
            {
                get { return _isWebPhone; }
                set
                {
                    if (_isWebPhone == value)
                        return;

                    _isWebPhone = value;
                    OnPropertyChanged("isWebPhone");

                }
            }

            private string _detail;
            public string detail
            {
                get { return _detail; }
                set
                {
                    if (String.Equals(_detail, value))
                        return;

                    _detail = value;
                    OnPropertyChanged("detail");

                }
            }

            private string _friendlyDescription;
            public string friendlyDescription
            {
                get { return _friendlyDescription; }
                set
                {
                    if (String.Equals(_friendlyDescription, value))
                        return;

                    _friendlyDescription = value;
                    OnPropertyChanged("friendlyDescription");

                }
            }

            private bool _active;
            public bool active
            {
                get { return _active; }
                set
                {
                    if (_active == value)
                        return;

                    _active = value;
                    OnPropertyChanged("active");

                }
            }

            private string _alias;
            public string alias
            {
                get { return _alias; }
                set
                {
                    if (String.Equals(_alias, value))
                        return;

                    _alias = value;
                    OnPropertyChanged("alias");

                }
            }

            private int _secsToRing;
            public int secsToRing
            {
                get { return _secsToRing; }
                set
                {
                    // Int comparison: setting 0 on a fresh instance raises nothing, because the
                    // field already holds 0.
                    if (_secsToRing == value)
                        return;

                    _secsToRing = value;
                    OnPropertyChanged("secsToRing");
                }
            }

            //For Enabling Delete option in Treatments screen
            public bool deleteEnabled {
                get
                {
                    return deleteenabled;
                }
                set
                {
                    if (deleteenabled == value)
                        return;
                    deleteenabled = value;
                    // Raises under the public name deleteEnabled, not the lowercase field name,
                    // which is the name bindings on this property listen for.
                    OnPropertyChanged("deleteEnabled");
                }
            }

            private string _formattedAlias;
            public string formattedAlias
            {
                get { return _formattedAlias; }
                set
                {
                    // Stored apart from alias; setting alias does not update formattedAlias, so
                    // callers keep the two in step.
                    if (String.Equals(_formattedAlias, value))
                        return;
                    _formattedAlias = value;
                    OnPropertyChanged("formattedAlias");

                }
            }
        }
    }
}
