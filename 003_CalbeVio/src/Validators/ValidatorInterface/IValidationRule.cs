/*
 * A rule that checks a value and carries its failure message.
 */
using System;
namespace CalbeVio.Validators.ValidatorInterface
{
    public interface IValidationRule<T>
    {
        String ValidationMessage { get; set; }
 
        Boolean Check(T value);

    }
}
