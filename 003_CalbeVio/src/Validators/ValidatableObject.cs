using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Validators.ValidatorInterface;
using CalbeVio.ViewModels.Base;

namespace CalbeVio.Validators
{
    /// <summary>
    /// A value with its rules. Validate checks the value against every rule, collects the
    /// messages of the failing ones in Errors and sets IsValid. It is valid until validated.
    /// </summary>
    public class ValidatableObject<T> : ViewModelBase, IValidatable<T>
    {
        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        private List<String> errors = new List<String>();
        public List<String> Errors
        {
            get { return errors; }
            set
            {
                errors = value;
                OnPropertyChanged();
            }
        }

        private T value;
        public T Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnPropertyChanged();
            }
        }

        private Boolean isValid = true;
        public Boolean IsValid
        {
            get { return isValid; }
            set
            {
                isValid = value;
                OnPropertyChanged();
            }
        }

        public bool Validate()
        {
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            IsValid = !Errors.Any();
            return IsValid;
        }
    }
}
