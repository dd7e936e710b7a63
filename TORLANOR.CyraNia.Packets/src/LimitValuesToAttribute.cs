using System;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// This attribute type is used to describe specific limit informtion about entities.
    /// Used to make it easier to describe and implment serializiers and end user
    /// field validation controls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class LimitValuesToAttribute : Attribute
    {
        /// <summary>
        /// THe maximum signed integer value that this field represents
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// The minimum signed integer value that this field represents
        /// </summary>
        public int Minimum { get; set; }

        /// <summary>
        /// Initialisation of the new netwrok packet based filed limitation attribute
        /// </summary>
        /// <param name="maximum">The maximum signed value that this field can represent</param>
        /// <param name="minimum">The minimum signed value that this field can represent</param>
        public LimitValuesToAttribute(int maximum, int minimum)
        {
            // Constructor order is maximum then minimum, the reverse of the usual order; swapping
            // the arguments silently inverts the limits.
            Maximum = maximum;
            // Nothing checks that Minimum is not greater than Maximum, so a validator reading
            // these must handle an empty range.
            Minimum = minimum;
        }
    }
}
