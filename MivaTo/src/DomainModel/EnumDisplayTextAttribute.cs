using System;

namespace DomainModel.Core.Common
{
    /// <summary>
    /// The text shown to a user for an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDisplayTextAttribute : Attribute
    {
        public EnumDisplayTextAttribute(string displayText)
        {
            this.DisplayText = displayText;
        }

        public string DisplayText { get; private set; }

        /// <summary>
        /// The value's display text, or its name when it carries none.
        /// </summary>
        public static string GetEnumDisplayText(Enum value)
        {
            object[] attributes = value.GetType().GetField(value.ToString())
                .GetCustomAttributes(typeof(EnumDisplayTextAttribute), false);
            return attributes.Length > 0 ? ((EnumDisplayTextAttribute)attributes[0]).DisplayText : value.ToString();
        }
    }
}
