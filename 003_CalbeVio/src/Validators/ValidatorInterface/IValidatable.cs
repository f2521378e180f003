/*
 * An observable value holder with a list of validation rules, collected error messages, a Validate
 * call and an IsValid flag.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Validators.ValidatorInterface
{
    public interface IValidatable<T> : System.ComponentModel.INotifyPropertyChanged
    {
        List<IValidationRule<T>> Validations { get; }
        List<String> Errors { get; set; }

        bool Validate();

        Boolean IsValid { get; set; }
    }
}
