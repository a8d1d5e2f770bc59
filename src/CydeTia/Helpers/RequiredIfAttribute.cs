/*
 * A validation attribute that makes a property required only when another property of the same
 * object equals a given value. It reads that other property by reflection each time the object is
 * validated.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Helpers
{
    // [RequiredIf("IsAzureAD", false, ErrorMessage = ...)] on UserViewModel.Password: the property is required when the
    // named property of the same object holds the given value.
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class RequiredIfAttribute : ValidationAttribute
    {
        public RequiredIfAttribute(string dependentProperty, object dependentValue)
        {
            DependentProperty = dependentProperty;
            DependentValue = dependentValue;
        }

        public string DependentProperty { get; private set; }

        public object DependentValue { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Looked up by name on the runtime type of the validated object. A misspelled name
            // gives a validation error, not an exception.
            var property = validationContext.ObjectType.GetProperty(DependentProperty);
            if (property == null)
                return new ValidationResult(string.Format("Unknown property {0}", DependentProperty));

            var actual = property.GetValue(validationContext.ObjectInstance, null);
            // Object.Equals compares boxed primitives by value, so a boxed false matches false.
            // When the condition does not hold, the value is not checked at all.
            if (!Equals(actual, DependentValue))
                return ValidationResult.Success;

            var text = value as string;
            // A null value, or a string that is empty or all whitespace, counts as missing. Any
            // other non-null value passes. When MemberName is null, the error is not tied to any
            // member.
            if (value == null || (text != null && text.Trim().Length == 0))
                return new ValidationResult(FormatErrorMessage(validationContext.DisplayName),
                    validationContext.MemberName == null ? null : new[] { validationContext.MemberName });

            return ValidationResult.Success;
        }
    }
}
