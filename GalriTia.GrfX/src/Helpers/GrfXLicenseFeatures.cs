/*
 * Represents license features as shared static instances that each wrap one integer, 1 through 5.
 * Equality is decided by that integer, and the protected constructor limits new values to this
 * class and its subclasses.
 */
using System;

namespace GalriTia.GrfX.Helpers
{
    public class GrfXLicenseFeatures
    {
        private Int32 value;
        public Int32 Value
        {
            get { return value; }
        }

        public static GrfXLicenseFeatures Render = new GrfXLicenseFeatures(1);
        public static GrfXLicenseFeatures Sdk = new GrfXLicenseFeatures(2);
        public static GrfXLicenseFeatures ImageFX = new GrfXLicenseFeatures(3);
        public static GrfXLicenseFeatures Gradients = new GrfXLicenseFeatures(4);
        public static GrfXLicenseFeatures ProportionalLayersAndPlaceholders = new GrfXLicenseFeatures(5);

        [global::System.Runtime.CompilerServices.SpecialName]
        public Boolean op_Equality(GrfXLicenseFeatures otherFeature)
        {
            // Two different instances holding the same number compare equal, and a null argument
            // throws NullReferenceException.
            return (value == otherFeature.value) ? true : false;
        }

        protected GrfXLicenseFeatures(Int32 value)
        {
            this.value = value;
        }
    }
}
