/*
 * Holds the watermark placement settings of a layer group: position mode, nine position flags,
 * tile start and size, angle, transparency and auto-scaling. Values live in the base class's named
 * property store, and part of the behavior depends on the license. Without the
 * AdvancedPositionModes feature, Mode reads as Corners and switching one position flag on clears
 * the others. In Random mode one enabled flag is drawn into a private field whenever a flag
 * changes or SeedRandomPosition is called, and IsCornerEnabled reports only that flag as on. XML
 * serialization uses attributes, with TileStart split into two integer attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using GalriTia.bulkWaterMark.Core.Licensing;
using GalriTia.Common.Base;
using GalriTia.Common.UI.UndoRedo;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.Core.Composition
{
    public class WatermarkSettings : LayerGroupSettings
    {
        /// <summary>
        /// Name of the position flag drawn by SeedRandomPosition. It is null before the first draw
        /// or when no flag is enabled, and then IsCornerEnabled reports every flag as off in Random
        /// mode.
        /// </summary>
        private string _randomCornerPositionPropertyName;
        /// <summary>
        /// One generator per instance, reused for every draw instead of being created anew each
        /// time.
        /// </summary>
        private Random _random = new Random();


        /// <summary>
        /// Defaults: Corners mode with only TopLeft enabled, tile start at (10,10), tile size 100
        /// and transparency 255; the other eight flags start false.
        /// </summary>
        public WatermarkSettings()
        {
            InitializeProperty("AutoScale", true);
            InitializeProperty("Mode", WatermarkPositionMode.Corners);
            InitializeProperty("Angle", 0);
            InitializeProperty("RotateWithinMargin", true);
            InitializeProperty("TopLeft", true);
            InitializeProperty<bool>("TopCenter");
            InitializeProperty<bool>("TopRight");
            InitializeProperty<bool>("MiddleLeft");
            InitializeProperty<bool>("MiddleCenter");
            InitializeProperty<bool>("MiddleRight");
            InitializeProperty<bool>("BottomLeft");
            InitializeProperty<bool>("BottomCenter");
            InitializeProperty<bool>("BottomRight");
            InitializeProperty("TileStart", new Point(10,10));
            InitializeProperty("TileSize", 100F);
            InitializeProperty("Transparency", 255);
        }

        [XmlAttribute("AutoScale")]
        public bool AutoScale
        {
            get { return GetProperty<bool>("AutoScale"); }
            set { SetProperty("AutoScale", value); }
        }

        [XmlAttribute("Mode")]
        public WatermarkPositionMode Mode
        {
            get
            {
                // Without the AdvancedPositionModes feature the getter reports Corners. The stored
                // value is left as it is, so it reappears once the feature is enabled, and the
                // setter stores any mode regardless.
                if (
                    !LicenseHelper.Instance.LicenseInfo.IsFeatureEnabled(
                        (GrfXLicenseFeatures) LicenseFeatures.AdvancedPositionModes))
                {
                    return WatermarkPositionMode.Corners;

                }

                return GetProperty<WatermarkPositionMode>("Mode");
            }
            
            set { SetProperty("Mode", value); }
        }

        /// <summary>
        /// Not saved itself; its coordinates are written through TileStartX and TileStartY as the
        /// HorizontalTileStart and VerticalTileStart attributes.
        /// </summary>
        [XmlIgnore]
        public Point TileStart
        {
            get { return GetProperty<Point>("TileStart"); }
            set { SetProperty("TileStart", value); }
        }

        [XmlAttribute("HorizontalTileStart")]
        public int TileStartX
        {
            get { return TileStart.X; }
            set
            {
                // Point is a value type, so changing one coordinate stores a new Point that keeps
                // the other. The value is stored under TileStart, so the derived name is announced
                // explicitly.
                SetProperty("TileStart",new Point(value,TileStart.Y));
                OnNotifyPropertyChanged("TileStartX");
            }
        }

        [XmlAttribute("VerticalTileStart")]
        public int TileStartY
        {
            get { return TileStart.Y; }
            set
            {
                SetProperty("TileStart", new Point(TileStart.X, value));
                OnNotifyPropertyChanged("TileStartY");
            }
        }

        [XmlAttribute("Angle")]
        public int Angle
        {
            get { return GetProperty<int>("Angle"); }
            set { SetProperty("Angle", value); }
        }

        [XmlAttribute("RotateWithinMargin")]
        public bool RotateWithinMargin
        {
            get { return GetProperty<bool>("RotateWithinMargin"); }
            set { SetProperty("RotateWithinMargin", value); }
        }

        [XmlAttribute("TopLeft")]
        public bool TopLeft
        {
            get { return GetProperty<bool>("TopLeft"); }
            set { SetProperty("TopLeft", value); }
        }

        [XmlAttribute("TopCenter")]
        public bool TopCenter
        {
            get { return GetProperty<bool>("TopCenter"); }
            set { SetProperty("TopCenter", value); }
        }

        [XmlAttribute("TopRight")]
        public bool TopRight
        {
            get { return GetProperty<bool>("TopRight"); }
            set { SetProperty("TopRight", value); }
        }

        [XmlAttribute("MiddleLeft")]
        public bool MiddleLeft
        {
            get { return GetProperty<bool>("MiddleLeft"); }
            set { SetProperty("MiddleLeft", value); }
        }

        [XmlAttribute("MiddleCenter")]
        public bool MiddleCenter
        {
            get { return GetProperty<bool>("MiddleCenter"); }
            set { SetProperty("MiddleCenter", value); }
        }

        [XmlAttribute("MiddleRight")]
        public bool MiddleRight
        {
            get { return GetProperty<bool>("MiddleRight"); }
            set { SetProperty("MiddleRight", value); }
        }

        [XmlAttribute("BottomLeft")]
        public bool BottomLeft
        {
            get { return GetProperty<bool>("BottomLeft"); }
            set { SetProperty("BottomLeft", value); }
        }

        [XmlAttribute("BottomCenter")]
        public bool BottomCenter
        {
            get { return GetProperty<bool>("BottomCenter"); }
            set { SetProperty("BottomCenter", value); }
        }

        [XmlAttribute("BottomRight")]
        public bool BottomRight
        {
            get { return GetProperty<bool>("BottomRight"); }
            set { SetProperty("BottomRight", value); }
        }

        [XmlAttribute("TileSize")]
        public float TileSize
        {
            get { return GetProperty<float>("TileSize"); }
            set { SetProperty("TileSize", value); }
        }

        [XmlAttribute("Transparency")]
        public int Transparency
        {
            get { return GetProperty<int>("Transparency"); }
            set { SetProperty("Transparency", value); }
        }

        /// <summary>
        /// Collects the names of the enabled flags in a fixed order and picks one with equal
        /// chance; Next's upper bound is exclusive, so the index stays inside the list. Example:
        /// with TopLeft and BottomRight on, the list is [TopLeft, BottomRight] and Next(0, 2)
        /// returns 0 or 1.
        /// </summary>
        internal void SeedRandomPosition()
        {
            List<string> possibleCornerPositions = new List<string>();

            if(TopLeft)
                possibleCornerPositions.Add("TopLeft");
            
            if (TopCenter)
                possibleCornerPositions.Add("TopCenter");

            if (TopRight)
                possibleCornerPositions.Add("TopRight");

            if (MiddleLeft)
                possibleCornerPositions.Add("MiddleLeft");

            if (MiddleCenter)
                possibleCornerPositions.Add("MiddleCenter");

            if (MiddleRight)
                possibleCornerPositions.Add("MiddleRight");

            if (BottomLeft)
                possibleCornerPositions.Add("BottomLeft");

            if (BottomCenter)
                possibleCornerPositions.Add("BottomCenter");

            if (BottomRight)
                possibleCornerPositions.Add("BottomRight");

            // With no enabled flag the earlier draw is cleared instead of kept, and the empty list
            // is never indexed.
            if (possibleCornerPositions.Count == 0)
            {
                _randomCornerPositionPropertyName = null;
                return;
            }

            var randomIndex = _random.Next(0, possibleCornerPositions.Count);
            _randomCornerPositionPropertyName = possibleCornerPositions[randomIndex];
        }

        /// <summary>
        /// In Random mode a position flag counts as on only if it was the one drawn. Example: with
        /// TopLeft and BottomRight both true and BottomRight drawn, TopLeft reports false. Any
        /// other name, or any other mode, reads the stored bool. Because Mode reads as Corners
        /// without the license, this random branch needs that feature.
        /// </summary>
        internal bool IsCornerEnabled(string propertyName)
        {
            if (IsCornerPositionProperty(propertyName) &&
                Mode == WatermarkPositionMode.Random)
            {
                return propertyName == _randomCornerPositionPropertyName;
            }


            return GetProperty<bool>(propertyName);
        }

        /// <summary>
        /// Runs for each property write on this object, including the resets it makes itself below.
        /// </summary>
        protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
        {
            // In Random mode, a flag change redraws the random position from the flags as their
            // getters now return them.
            if (IsCornerPositionProperty(propertyName) &&
                Mode == WatermarkPositionMode.Random)
            {
                SeedRandomPosition();
            }

            // With the feature enabled several flags may be on together, so the flags are not made
            // exclusive.
            if (LicenseHelper.Instance.LicenseInfo.IsFeatureEnabled((GrfXLicenseFeatures) LicenseFeatures.AdvancedPositionModes))
            {
                return;
            }

            switch (propertyName)
            {
                case "TopLeft":
                case "TopCenter":
                case "TopRight":
                case "MiddleLeft":
                case "MiddleCenter":
                case "MiddleRight":
                case "BottomLeft":
                case "BottomCenter":
                case "BottomRight":
                    bool newPropertyValue = (bool) newValue;

                    // Turning a flag off changes nothing else, so all nine can end up off. This
                    // return also ends the nested calls caused by the resets below, since each of
                    // them writes false.
                    if (!newPropertyValue)
                    {
                        return;
                    }

                    // Without the feature, turning one flag on clears every other flag that is on,
                    // so the flag just set is the only one left on, and the resets run inside one
                    // UndoRedoTransaction. Example: with TopLeft on, setting BottomRight true
                    // leaves only BottomRight on.
                    using (
                        new UndoRedoTransaction(IsolationLevel.CallStack,
                            string.Empty))
                        {
                            if (propertyName != "TopLeft" && TopLeft)
                                SetProperty("TopLeft", false);
                            if (propertyName != "TopCenter" && TopCenter)
                                SetProperty("TopCenter", false);
                            if (propertyName != "TopRight" && TopRight)
                                SetProperty("TopRight", false);
                            if (propertyName != "MiddleLeft" && MiddleLeft)
                                SetProperty("MiddleLeft", false);
                            if (propertyName != "MiddleCenter" && MiddleCenter)
                                SetProperty("MiddleCenter", false);
                            if (propertyName != "MiddleRight" && MiddleRight)
                                SetProperty("MiddleRight", false);
                            if (propertyName != "BottomLeft" && BottomLeft)
                                SetProperty("BottomLeft", false);
                            if (propertyName != "BottomCenter" && BottomCenter)
                                SetProperty("BottomCenter", false);
                            if (propertyName != "BottomRight" && BottomRight)
                                SetProperty("BottomRight", false);
                        }


                            break;
            }
        }

        /// <summary>
        /// Names the nine position flags. SeedRandomPosition and the switch in OnPropertySet list
        /// the same names, so adding a position means updating all three.
        /// </summary>
        private bool IsCornerPositionProperty(string propertyName)
        {
            switch (propertyName)
            {
                case "TopLeft":
                case "TopCenter":
                case "TopRight":
                case "MiddleLeft":
                case "MiddleCenter":
                case "MiddleRight":
                case "BottomLeft":
                case "BottomCenter":
                case "BottomRight":
                    return true;
                default:
                    return false;
            }
        }
    }
}
