/*
 * Address part of a reverse geocoding response, mapped for XmlSerializer with each property bound
 * to a lowercase element name.
 */
namespace GalriTia.GrfX.Framework.Expressions.WebService
{
    using System.Xml.Serialization;

    public class Address
    {
        #region Properties

        /// <summary>
        /// XmlSerializer matches element names exactly and case-sensitively; an element that is
        /// absent leaves its property null.
        /// </summary>
        [XmlElement("road")]
        public string Road { get; set; }

        [XmlElement("suburb")]
        public string Suburb { get; set; }

        [XmlElement("city")]
        public string City { get; set; }

        [XmlElement("city_district")]
        public string CityDistrict { get; set; }

        [XmlElement("state_district")]
        public string StateDistrict { get; set; }

        [XmlElement("state")]
        public string State { get; set; }

        [XmlElement("postcode")]
        public string PostCode { get; set; }

        [XmlElement("country")]
        public string Country { get; set; }

        [XmlElement("country_code")]
        public string CountryCode { get; set; }
        #endregion Properties
    }
}
