/*
 * Turns an enum type into a list of EnumObject entries for display, each with a spaced name,
 * numeric id, raw name and description.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using CydeTia.Models.AdminViewModels;
using System;

namespace CydeTia.Helpers
{
    class EnumHelper
    {
        internal List<EnumObject> GetEnumList<T>()
        {
            // Id unboxes the parsed value as int, so T must be an int-based enum or the cast
            // throws.
            return Enum.GetValues(typeof(T)).Cast<T>().Select(v =>
            new EnumObject()
            {
                Name = AddSpacesToSentence(v.ToString()),
                Id = (int)Enum.Parse(typeof(T), v.ToString()),
                Value = v.ToString(),
                Description = GetEnumDescription((Enum)Enum.Parse(typeof(T), v.ToString()))
            }).ToList();
        }

        private static string GetEnumDescription(Enum value)
        {
            // Reads the Description attribute on the enum field; without one, the member name is
            // returned.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        /// <summary>
        /// Inserts a space before each capital not already preceded by a space: "ActiveLayer"
        /// becomes "Active Layer", and "GISData" becomes "G I S Data".
        /// </summary>
        private string AddSpacesToSentence(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return "";
            StringBuilder newText = new StringBuilder(text.Length * 2);
            newText.Append(text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                if (char.IsUpper(text[i]) && text[i - 1] != ' ')
                    newText.Append(' ');
                newText.Append(text[i]);
            }
            return newText.ToString();
        }
    }
}
