using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.Expressions.WebService;
using System.Threading;
using GalriTia.GrfX.Framework.Helpers.Exif;
using System.Globalization;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Helpers;
using GalriTia.GrfX.Framework.Expressions.ExifExpressions;
using GalriTia.Common.Base;
using GalriTia.Common.Encryption;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Context for geographic information expressions.
  /// </summary>
  [LocalizedObject("Expressions.Geo")]
  public class GeoExpressionContext : ExpressionContext
  {
    #region Fields
    /// <summary>
    /// Format slots: {0} key, {1} and {3} an optional minus sign, {2} and {4} unsigned degrees, {5}
    /// UI language tag. The sign is a separate slot because the degree values themselves are always
    /// positive.
    /// </summary>
    private const string ServiceUrl = "https://services.example/grfx/ExpressionsService.svc/ReverseGeocoding?apikey={0}&latitude={1}{2}&longitude={3}{4}&language={5}";
    private ExifExpressionContext _exifExpressionContext;
    /// <summary>
    /// Last coordinates that produced a successful lookup; used to skip a repeated service call for
    /// the same position.
    /// </summary>
    private GPSLatitudeLongitude _longitude;
    private GPSLatitudeLongitude _latitude;
    private ReverseGeocodingInfo _reverseGeocodingInfo;
    #endregion
    #region Properties
    /// <summary>
    /// Gets a value indicating whether this instance has the Exif tags for latitude and longitude.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance has metadata; otherwise, <c>false</c>.
    /// </value>
    public bool HasMetadata
    {
      // True only after a successful lookup, because the two fields are set only after a response
      // has been parsed.
      get
      {
        return _latitude != null && _longitude != null;
      }
    }
    /// <summary>
    /// Gets the reverse geocoding information.
    /// </summary>
    /// <value>
    /// The reverse geocoding information.
    /// </value>
    public ReverseGeocodingInfo ReverseGeocodingInfo { get { return _reverseGeocodingInfo; } }
    #endregion
    #region Methods
    /// <summary>
    /// When overridden in derived classes, called when the <see cref="ExpressionContextBase.OnDataChanged"/> method of this instance has been called. Use this event to handle own calculations when the underlying data object, i.e. profile or batch image has been changed.
    /// </summary>
    protected override void OnDataChanged()
    {
      // Cleared first so that every early return below leaves no result from a previous image.
      _reverseGeocodingInfo = null;

      // Without a valid license no lookup is done, and GeoExpression reports the license problem
      // itself.
      if (!Singleton<LicenseHelper>.Instance.IsLicenseValid)
        return;

      // The Exif context is looked up once and reused; Single throws unless exactly one such
      // context is registered.
      if (_exifExpressionContext == null)
        _exifExpressionContext = ExpressionResolver.Contexts.OfType<ExifExpressionContext>().Single();
      // The Exif context is given the same profile and images so it reads the same picture as this
      // context.
      _exifExpressionContext.SetData(Profile, CurrentBatchImage, BatchImages);

      if (!_exifExpressionContext.HasMetadata)
        return;

      // we need the Exif values for this
      GPSLatitudeLongitude longitude;
      // All four GPS tags are needed; if any is missing no lookup is made and the result stays
      // null.
      if (!_exifExpressionContext.TryGetExifProperty(ExifTag.GPSLongitude, out longitude))
        return;
      GPSLatitudeLongitude latitude;
      if (!_exifExpressionContext.TryGetExifProperty(ExifTag.GPSLatitude, out latitude))
        return;
      ExifEnumProperty<GPSLongitudeRef> longitudeRef;
      if (!_exifExpressionContext.TryGetExifProperty(ExifTag.GPSLongitudeRef, out longitudeRef))
        return;
      ExifEnumProperty<GPSLatitudeRef> latitudeRef;
      if (!_exifExpressionContext.TryGetExifProperty(ExifTag.GPSLatitudeRef, out latitudeRef))
        return;

      // Same position as the last lookup: the call is skipped, but the result was already cleared
      // above, so it stays null for this image.
      if ((_latitude == latitude) && (_longitude == longitude))
        return;

      // Can throw ExpressionException when the service is unreachable or the reply cannot be
      // parsed.
      _reverseGeocodingInfo = CallService(latitude, latitudeRef.Value, longitude, longitudeRef.Value);

      // The map data credit is always added, followed by any credits the service sends back.
      AddAttribution("© OpenStreetMap contributors", "http://www.openstreetmap.org/copyright");
      // The no-license and error results that CallService builds itself carry no attribution list.
      if (_reverseGeocodingInfo.Attribution == null)
        return;
      foreach (Attribution attribution in _reverseGeocodingInfo.Attribution)
      {
        AddAttribution(attribution.Name, attribution.Url);
      }
    }
    /// <summary>
    /// When overridden in derived classes, called when the <see cref="ExpressionContextBase.OnDataReset"/> method of this instance has been called. Use this event to reset any temporary data, e.g. calculations or cached resources.
    /// </summary>
    protected override void OnDataReset()
    {
      // Clearing the stored coordinates makes the next data change call the service again even for
      // the same position.
      _latitude = null;
      _longitude = null;
      _reverseGeocodingInfo = null;
    }
    private ReverseGeocodingInfo CallService(GPSLatitudeLongitude latitude, GPSLatitudeRef latitudeRef, GPSLatitudeLongitude longitude, GPSLongitudeRef longitudeRef)
    {
      string apiKey;
      // The license is checked again here; a missing key gives a NoLicense result instead of an
      // exception.
      if (!Singleton<LicenseHelper>.Instance.IsLicenseValid || !Singleton<LicenseHelper>.Instance.ReadKey(out apiKey))
        return new ReverseGeocodingInfo() { State = ExpressionResponseState.NoLicense };
      apiKey = DataEncryptor.Encrypt(apiKey);

      using (WebClient client = new WebClient())
      {
        float lat = GetDecimalDegrees(latitude);
        float lon = GetDecimalDegrees(longitude);
        // Invariant culture keeps a dot as the decimal separator in the URL. South and West become
        // a leading minus, for example 48.1 South gives "-48.1".
        string url = string.Format(CultureInfo.InvariantCulture, ServiceUrl, apiKey, latitudeRef == GPSLatitudeRef.South ? "-" : string.Empty, lat, longitudeRef == GPSLongitudeRef.West ? "-" : string.Empty, lon, Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
        byte[] response;
        try
        {
          // Coordinates are stored only after the reply has parsed, so a failed call is retried
          // next time.
          response = client.DownloadData(url);
          using (MemoryStream stream = new MemoryStream(response))
          {
            XmlSerializer s = new XmlSerializer(typeof(ReverseGeocodingInfo));
            ReverseGeocodingInfo info = (ReverseGeocodingInfo)s.Deserialize(stream);
            _latitude = latitude;
            _longitude = longitude;
            return info;
          }
        }
        catch (WebException ex)
        {
          // Network failures are reported separately from bad replies so the user sees which step
          // failed.
          throw new ExpressionException(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.Geo.CannotContactService"), ex, ExpressionExceptionType.Error);
        }
        catch (Exception ex)
        {
          throw new ExpressionException(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.Geo.CannotParseServiceResponse"), ex, ExpressionExceptionType.Error);
        }
      }
    }
    private float GetDecimalDegrees(GPSLatitudeLongitude latitudeLongitude)
    {
      // Each part is a fraction, for example 10°30'36" stored as 10/1, 30/1, 3600/100 gives
      // 10 + 0.5 + 0.01 = 10.51.
      return (float)latitudeLongitude.Degrees.Numerator / latitudeLongitude.Degrees.Denominator +
        (float)latitudeLongitude.Minutes.Numerator / latitudeLongitude.Minutes.Denominator / 60f +
        (float)latitudeLongitude.Seconds.Numerator / latitudeLongitude.Seconds.Denominator / 3600f;
    }
    #endregion
  }
}
