/*
 * Identifies EXIF, TIFF, GPS, JFIF and JFXX fields with int values: the leading digit gives a
 * group and the lower five digits give a field number. Member names follow the digit: 1 holds the
 * base fields (ZerothIFDPadding sits there), 2 the Exif block, 3 GPS, 4 interoperability, 5
 * thumbnail, 7 JFIF and 8 JFXX. A value splits by division: Contrast 241992 / 100000 gives 2, and
 * 241992 % 100000 gives 41992.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    public enum ExifTag
    {
        /// <summary>
        /// No member is below 100254, so every value is above 65535. An unchecked cast to ushort
        /// wraps: 100256 becomes 34720, while 100256 % 100000 is 256.
        /// </summary>
        NewSubfileType = 100254,
        SubfileType = 100255,
        ImageWidth = 100256,
        ImageLength = 100257,
        BitsPerSample = 100258,
        Compression = 100259,

        /// <summary>
        /// Remainders skip numbers that have no member; for example, nothing sits between
        /// Compression 100259 and PhotometricInterpretation 100262. Values are therefore not
        /// consecutive and cannot be walked by incrementing.
        /// </summary>
        PhotometricInterpretation = 100262,
        Threshholding = 100263,
        CellWidth = 100264,
        CellLength = 100265,
        FillOrder = 100266,
        DocumentName = 100269,
        ImageDescription = 100270,
        Make = 100271,
        Model = 100272,
        StripOffsets = 100273,
        Orientation = 100274,
        SamplesPerPixel = 100277,
        RowsPerStrip = 100278,
        StripByteCounts = 100279,
        MinSampleValue = 100280,
        MaxSampleValue = 100281,
        XResolution = 100282,
        YResolution = 100283,
        PlanarConfiguration = 100284,
        PageName = 100285,
        XPosition = 100286,
        YPosition = 100287,
        FreeOffsets = 100288,
        FreeByteCounts = 100289,
        GrayResponseUnit = 100290,
        GrayResponseCurve = 100291,
        T4Options = 100292,
        T6Options = 100293,
        ResolutionUnit = 100296,
        PageNumber = 100297,

        TransferFunction = 100301,

        Software = 100305,
        DateTime = 100306,

        Artist = 100315,
        HostComputer = 100316,
        Predictor = 100317,
        WhitePoint = 100318,
        PrimaryChromaticities = 100319,
        ColorMap = 100320,

        HalftoneHints = 100321,
        TileWidth = 100322,
        TileLength = 100323,
        TileOffsets = 100324,
        TileByteCounts = 100325,

        InkSet = 100332,
        InkNames = 100333,
        NumberOfInks = 100334,

        DotRange = 100336,
        TargetPrinter = 100337,
        ExtraSamples = 100338,
        SampleFormat = 100339,
        SMinSampleValue = 100340,
        SMaxSampleValue = 100341,
        TransferRange = 100342,
        /// <summary>
        /// JPEGProc at 100512 starts a JPEG block whose remainders jump past 500.
        /// </summary>
        JPEGProc = 100512,

        JPEGInterchangeFormat = 100513,
        JPEGInterchangeFormatLength = 100514,
        JPEGRestartInterval = 100515,
        JPEGLosslessPredictors = 100517,
        JPEGPointTransforms = 100518,
        JPEGQTables = 100519,
        JPEGDCTables = 100520,
        JPEGACTables = 100521,
        YCbCrCoefficients = 100529,
        YCbCrSubSampling = 100530,
        YCbCrPositioning = 100531,
        ReferenceBlackWhite = 100532,

        Copyright = 133432,
        EXIFIFDPointer = 134665,
        GPSIFDPointer = 134853,
        WindowsTitle = 140091,
        WindowsComment = 140092,
        WindowsAuthor = 140093,
        WindowsKeywords = 140094,
        WindowsSubject = 140095,
        /// <summary>
        /// Declaration order is not value order here. Rating (118246) is declared after
        /// WindowsSubject (140095), so Enum.GetValues, which sorts by value, lists Rating earlier.
        /// </summary>
        Rating = 118246,
        RatingPercent = 118249,

        /// <summary>
        /// ZerothIFDPadding and ExifIFDPadding (259932) share the remainder 59932 and differ only
        /// in the group digit.
        /// </summary>
        ZerothIFDPadding = 159932,

        /// <summary>
        /// The Exif group is also out of value order: ExifVersion 236864 is declared before
        /// ExposureTime 233434, and InteroperabilityIFDPointer 240965 comes last even though its
        /// digit is 2, not the 4 used by the interoperability fields.
        /// </summary>
        ExifVersion = 236864,
        FlashpixVersion = 240960,
        ColorSpace = 240961,
        ComponentsConfiguration = 237121,
        CompressedBitsPerPixel = 237122,
        PixelXDimension = 240962,
        PixelYDimension = 240963,
        MakerNote = 237500,
        UserComment = 237510,
        RelatedSoundFile = 240964,
        DateTimeOriginal = 236867,
        DateTimeDigitized = 236868,
        SubSecTime = 237520,
        SubSecTimeOriginal = 237521,
        SubSecTimeDigitized = 237522,
        ExposureTime = 233434,
        FNumber = 233437,
        ExposureProgram = 234850,
        SpectralSensitivity = 234852,
        ISOSpeedRatings = 234855,
        OECF = 234856,
        ShutterSpeedValue = 237377,
        ApertureValue = 237378,
        BrightnessValue = 237379,
        ExposureBiasValue = 237380,
        MaxApertureValue = 237381,
        SubjectDistance = 237382,
        MeteringMode = 237383,
        LightSource = 237384,
        Flash = 237385,
        FocalLength = 237386,
        SubjectArea = 237396,
        FlashEnergy = 241483,
        SpatialFrequencyResponse = 241484,
        FocalPlaneXResolution = 241486,
        FocalPlaneYResolution = 241487,
        FocalPlaneResolutionUnit = 241488,
        SubjectLocation = 241492,
        ExposureIndex = 241493,
        SensingMethod = 241495,
        FileSource = 241728,
        SceneType = 241729,
        CFAPattern = 241730,
        CustomRendered = 241985,
        ExposureMode = 241986,
        WhiteBalance = 241987,
        DigitalZoomRatio = 241988,
        FocalLengthIn35mmFilm = 241989,
        SceneCaptureType = 241990,
        GainControl = 241991,
        Contrast = 241992,
        Saturation = 241993,
        Sharpness = 241994,
        DeviceSettingDescription = 241995,
        SubjectDistanceRange = 241996,
        ImageUniqueID = 242016,
        InteroperabilityIFDPointer = 240965,

        ExifIFDPadding = 259932,
        OffsetSchema = 259933,

        /// <summary>
        /// GPS remainders run without gaps from 0 (GPSVersionID) to 30 (GPSDifferential).
        /// </summary>
        GPSVersionID = 300000,
        GPSLatitudeRef = 300001,
        GPSLatitude = 300002,
        GPSLongitudeRef = 300003,
        GPSLongitude = 300004,
        GPSAltitudeRef = 300005,
        GPSAltitude = 300006,
        GPSTimeStamp = 300007,
        GPSSatellites = 300008,
        GPSStatus = 300009,
        GPSMeasureMode = 300010,
        GPSDOP = 300011,
        GPSSpeedRef = 300012,
        GPSSpeed = 300013,
        GPSTrackRef = 300014,
        GPSTrack = 300015,
        GPSImgDirectionRef = 300016,
        GPSImgDirection = 300017,
        GPSMapDatum = 300018,
        GPSDestLatitudeRef = 300019,
        GPSDestLatitude = 300020,
        GPSDestLongitudeRef = 300021,
        GPSDestLongitude = 300022,
        GPSDestBearingRef = 300023,
        GPSDestBearing = 300024,
        GPSDestDistanceRef = 300025,
        GPSDestDistance = 300026,
        GPSProcessingMethod = 300027,
        GPSAreaInformation = 300028,
        GPSDateStamp = 300029,
        GPSDifferential = 300030,

        /// <summary>
        /// Interoperability values are 400001 and 400002, then RelatedImageWidth and
        /// RelatedImageHeight at remainders 4097 and 4098.
        /// </summary>
        InteroperabilityIndex = 400001,
        InteroperabilityVersion = 400002,
        RelatedImageWidth = 404097,
        RelatedImageHeight = 404098,

        ThumbnailImageWidth = 500256,
        ThumbnailImageLength = 500257,
        ThumbnailBitsPerSample = 500258,
        ThumbnailCompression = 500259,
        ThumbnailPhotometricInterpretation = 500262,
        ThumbnailOrientation = 500274,
        ThumbnailSamplesPerPixel = 500277,
        ThumbnailPlanarConfiguration = 500284,
        ThumbnailYCbCrSubSampling = 500530,
        ThumbnailYCbCrPositioning = 500531,
        /// <summary>
        /// Declared out of value order: ThumbnailXResolution 500282 follows
        /// ThumbnailYCbCrPositioning 500531.
        /// </summary>
        ThumbnailXResolution = 500282,
        ThumbnailYResolution = 500283,
        ThumbnailResolutionUnit = 500296,
        ThumbnailStripOffsets = 500273,
        ThumbnailRowsPerStrip = 500278,
        ThumbnailStripByteCounts = 500279,
        ThumbnailJPEGInterchangeFormat = 500513,
        ThumbnailJPEGInterchangeFormatLength = 500514,
        ThumbnailTransferFunction = 500301,
        ThumbnailWhitePoint = 500318,
        ThumbnailPrimaryChromaticities = 500319,
        ThumbnailYCbCrCoefficients = 500529,
        ThumbnailReferenceBlackWhite = 500532,
        ThumbnailDateTime = 500306,
        ThumbnailImageDescription = 500270,
        ThumbnailMake = 500271,
        ThumbnailModel = 500272,
        ThumbnailSoftware = 500305,
        ThumbnailArtist = 500315,
        ThumbnailCopyright = 533432,

        /// <summary>
        /// In the JFIF group the hundreds digit separates sets: 700001 is the version, 7001xx the
        /// units and densities, 7002xx the thumbnail fields.
        /// </summary>
        JFIFVersion = 700001,
        JFIFUnits = 700101,
        XDensity = 700102,
        YDensity = 700103,
        JFIFXThumbnail = 700201,
        JFIFYThumbnail = 700202,
        JFIFThumbnail = 700203,

        /// <summary>
        /// JFXX uses the same layout: 800001 extension code, 8001xx thumbnail sizes, 8002xx palette
        /// and thumbnail.
        /// </summary>
        JFXXExtensionCode = 800001,
        JFXXXThumbnail = 800101,
        JFXXYThumbnail = 800102,
        JFXXPalette = 800201,
        JFXXThumbnail = 800202
    };
}
