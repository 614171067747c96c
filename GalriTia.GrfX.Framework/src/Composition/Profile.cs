/*
 * Holds a layered graphics profile that is saved as XML and loaded back from it, made of layer
 * groups whose flattened layers are used for hit-testing, canvas size, the dirty state and render
 * caching. Profile<T> binds the concrete type so the abstract Save, SaveToBytes and DeepClone
 * members reach the protected generic helpers with T's serializer. Loading goes through
 * FromStream, and any failure there is wrapped in ProfileLoadException. A save turns off
 * expression resolving on the layers, may render a preview, refreshes prompt variables and runs
 * the OnSaving and OnSaved hooks around serialization. Disposal clears the caches and the preview
 * image.
 */
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Helpers;
using GalriTia.GrfX.Framework.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
	[XmlRoot("GrfX.Profile")]
	public abstract partial class Profile : PropertyObject, IProfile, IPropertyObject, ICloneable, IDisposable, INotificationObject
	{
		private string _fileName;

		private Image _previewImage;

		private bool _embedLayerResources;

		private SmoothingMode _imageRenderingQuality;

		private TextRenderingHint _textRenderingQuality;

		private string _version;

		private string _grfXVersion;

		private ExpressionResolver _expressionResolver;

		private ObservableCollection<PromptVariableValue> _promptVariableValues;

		private ProfileEditorContext _profileEditorContext;

		public abstract byte[] SaveToBytes();

		public abstract void Save(bool savePreview = false);

		public abstract void Save(string fileName, Bitmap previewImage);

		public abstract void Save(string fileName, bool savePreviewImage = true);

		[XmlIgnore]
		public string FileName
		{
			get
			{
				return _fileName;
			}
			protected set
			{
				_fileName = value;
			}
		}

		[XmlIgnore]
		public Image PreviewImage
		{
			get
			{
				return _previewImage;
			}
			private set
			{
				_previewImage = value;
			}
		}

		[XmlElement("Preview")]
		public byte[] PreviewImageBytes
		{
			get
			{
				// The getter converts the stored image through the ToBytes extension. The setter
				// ignores null or empty arrays, so an empty Preview element leaves the current
				// image as it is.
				return PreviewImage.ToBytes();
			}
			set
			{
				if (value != null && value.Length != 0)
				{
					PreviewImage = value.ToImage();
				}
			}
		}

		[XmlIgnore]
		public ProfileEditorContext ProfileEditorContext
		{
			get
			{
				return _profileEditorContext;
			}
			internal set
			{
				_profileEditorContext = value;
			}
		}

		[XmlAttribute("GrfXVersion")]
		public string GrfXVersion
		{
			get
			{
				return _grfXVersion;
			}
			set
			{
				_grfXVersion = value;
			}
		}

		[XmlAttribute("Version")]
		public string Version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
			}
		}

		[XmlArray("LayerGroups")]
		public ObservableCollection<LayerGroup> LayerGroups
		{
			get
			{
				return GetProperty<ObservableCollection<LayerGroup>>("LayerGroups");
			}
			set
			{
				SetProperty("LayerGroups", value);
			}
		}

		[XmlIgnore]
		public override bool IsDirty
		{
			get
			{
				// The base state is checked first, so the layers are walked only when the
				// profile's own tracked properties are clean; any dirty flattened layer makes the
				// whole profile dirty.
				if (!base.IsDirty)
				{
					return Layers.Any((Layer l) => l.IsDirty);
				}
				return true;
			}
		}

		[XmlAttribute("EmbedLayerResources")]
		public bool EmbedLayerResources
		{
			get
			{
				return _embedLayerResources;
			}
			set
			{
				_embedLayerResources = value;
			}
		}

		[XmlAttribute("ImageRenderingQuality")]
		public SmoothingMode ImageRenderingQuality
		{
			get
			{
				return _imageRenderingQuality;
			}
			set
			{
				_imageRenderingQuality = value;
			}
		}

		[XmlAttribute("TextRenderingQuality")]
		public TextRenderingHint TextRenderingQuality
		{
			get
			{
				return _textRenderingQuality;
			}
			set
			{
				_textRenderingQuality = value;
			}
		}

		[XmlElement("PromptVariableValues")]
		public ObservableCollection<PromptVariableValue> PromptVariableValues
		{
			get
			{
				return _promptVariableValues;
			}
			set
			{
				_promptVariableValues = value;
			}
		}

		[XmlIgnore]
		public bool ResolvePromptVariables { get; set; }

		[XmlIgnore]
		public ExpressionResolver ExpressionResolver
		{
			get
			{
				// The resolver is created on first access and bound to this profile. DisposeCaches
				// resets its contexts but keeps the instance.
				return _expressionResolver ?? (_expressionResolver = new ExpressionResolver(this));
			}
		}

		[XmlArray("ExpressionContextSettings")]
		public ObservableCollection<ExpressionContextSettings> ExpressionContextSettings
		{
			get
			{
				return GetProperty<ObservableCollection<ExpressionContextSettings>>("ExpressionContextSettings");
			}
			set
			{
				SetProperty(value, "ExpressionContextSettings");
			}
		}

		[XmlIgnore]
		public RendererCache RendererCache
		{
			get
			{
				RendererCache value;
				// Looks up a cache registered for this profile and gives null when there is none;
				// CreateRendererCache is what builds one.
				if (RendererCache.TryGetRendererCache(this, out value))
				{
					return value;
				}
				return null;
			}
		}

		[XmlIgnore]
		public SizeF CanvasSize
		{
			get
			{
				// Only layers with absolute width and height that are not in a placeholder count,
				// and the size is that of the bounding rectangle Renderer computes over them.
				return Renderer.GetTotalRectangle((from l in Layers
				where !l.IsInPlaceholder && l.WidthSizeMode != LayerSizeMode.Percent && l.HeightSizeMode != LayerSizeMode.Percent
				select l).Cast<IRenderable>()).Size;
			}
		}

		[XmlIgnore]
		public IEnumerable<Layer> Layers
		{
			get
			{
				// Evaluated again on every enumeration, group by group in collection order, using
				// each group's FlattedLayers.
				return LayerGroups.SelectMany((LayerGroup g) => g.FlattedLayers);
			}
		}

		[XmlIgnore]
		public IEnumerable<IProfileEditorCompositionObject> CompositionObjects
		{
			get
			{
				// Union drops duplicates by default equality, so an object returned by both
				// sequences is listed once.
				return LayerGroups.OfType<IProfileEditorCompositionObject>().Union(Layers.OfType<IProfileEditorCompositionObject>());
			}
		}

		[XmlIgnore]
		public bool HasBatchImageReplacementLayer
		{
			get
			{
				return LayerGroups.Any((LayerGroup g) => g.HasBatchImageReplacementLayer);
			}
		}

		protected Profile()
		{
			// The defaults are set before InitializeProperty and before OnInitialize, so subclass
			// hooks already see them. AcceptChanges comes last, so the starting group and any
			// changes made in OnInitialize form the clean baseline.
			_fileName = string.Empty;
			_embedLayerResources = true;
			_imageRenderingQuality = SmoothingMode.AntiAlias;
			_textRenderingQuality = TextRenderingHint.AntiAlias;
			_promptVariableValues = new ObservableCollection<PromptVariableValue>();
			InitializeProperty(() => LayerGroups, new ObservableCollection<LayerGroup>());
			InitializeProperty(() => ExpressionContextSettings, new ObservableCollection<ExpressionContextSettings>());
			// A new profile starts with one empty group, never with none.
			LayerGroups.Add(new LayerGroup());
			OnInitialize();
			AcceptChanges();
		}

		protected static T FromFile<T>(string fileName) where T : Profile
		{
			try
			{
				// A missing file, like any failure in opening or deserializing, ends up as a
				// ProfileLoadException carrying the file name.
				if (!File.Exists(fileName))
				{
					throw new IOException(string.Format("File \"{0}\" does not exist.", fileName));
				}
				T result;
				// FileShare.ReadWrite lets the file be read while another handle has it open for
				// writing.
				using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					result = Profile.FromStream<T>(stream);
				}
				// FileName is XmlIgnore, so it is set by hand after deserialization.
				result._fileName = fileName;
				return result;
			}
			catch (Exception innerException)
			{
				throw new ProfileLoadException(fileName, innerException);
			}
		}

		public T DeepClone<T>() where T : Profile
		{
			// The copy is made by serializing to bytes with T's serializer and deserializing them.
			// XmlIgnore state such as FileName does not travel, which is why FileName is copied
			// across afterwards.
			MemoryStream memoryStream = new MemoryStream(SaveToBytes<T>());
			try
			{
				T result = Profile.FromStream<T>(memoryStream);
				result.FileName = FileName;
				return result;
			}
			finally
			{
				if (memoryStream != null)
				{
					memoryStream.Dispose();
				}
			}
		}

		protected virtual void OnInitialize()
		{
		}

		public IEnumerable<Layer> GetLayers(int posX, int posY, bool includeInvisibleLayers = false)
		{
			// The iterator is lazy and yields every layer under the point in Layers order. Hidden
			// layers are skipped unless includeInvisibleLayers is true.
			IEnumerable<Layer> layers = includeInvisibleLayers ? Layers : from l in Layers
			where l.IsVisible
			select l;
			foreach (Layer layer in layers)
			{
				Point point = new Point(posX, posY);
				// The point is rotated by the negative angle around the layer centre into the
				// layer's unrotated frame, so the axis-aligned test below works. For example,
				// angle 90 with centre (50,50) maps the point (50,0) to (0,50).
				if (layer.Angle != 0)
				{
					Point[] points = new Point[1]
					{
						point
					};
					Matrix matrix = new Matrix();
					matrix.RotateAt(-layer.Angle, new PointF(layer.Center.X, layer.Center.Y));
					matrix.TransformPoints(points);
					matrix.Dispose();
					point = points[0];
				}
				RectangleF rectangle = layer.Rectangle;
				// The edges count as inside. The extent comes from ActualWidth and ActualHeight
				// rather than from the rectangle's own size.
				if (point.X >= rectangle.X && point.X <= rectangle.X + layer.ActualWidth && point.Y >= rectangle.Y && point.Y <= rectangle.Y + layer.ActualHeight)
				{
					yield return layer;
				}
			}
		}

		public RendererCache CreateRendererCache()
		{
			// An existing cache is returned as it is. Otherwise a full render into the new cache
			// fills it, and the resulting bitmap is thrown away. Unlike CanvasSize, placeholder
			// layers are included here, while percent-sized layers are left out.
			RendererCache rendererCache = RendererCache;
			if (rendererCache == null)
			{
				rendererCache = new RendererCache(this);
				IEnumerable<IRenderable> renderables = (from l in Layers
				where l.WidthSizeMode != LayerSizeMode.Percent && l.HeightSizeMode != LayerSizeMode.Percent
				select l).Cast<IRenderable>();
				using (Renderer renderer = new Renderer(renderables, rendererCache))
				{
					Bitmap bitmap = renderer.RenderToBitmap();
					if (bitmap != null)
					{
						bitmap.Dispose();
					}
				}
			}
			return rendererCache;
		}

		public void RefreshPromptVariables(IEnumerable<ExpressionInfo> expressionInfos = null)
		{
			PromptVariableHelper.RefreshPromptVariables(this, expressionInfos);
		}

		internal void CheckFonts()
		{
			// Only layers whose exact type is TextLayer are checked, not subclasses. The font name
			// is compared case-sensitively with the installed families; a missing font shows a
			// message box and is replaced by Arial.
			foreach (Layer layer in Layers)
			{
				if (layer.GetType() == typeof(TextLayer))
				{
					TextLayer textLayer = (TextLayer)layer;
					bool fontFound = false;
					FontFamily[] families = FontFamily.Families;
					for (int i = 0; i < families.Length; i++)
					{
						if (families[i].Name == textLayer.FontName)
						{
							fontFound = true;
						}
					}
					if (!fontFound)
					{
						MessageBox.Show(textLayer.FontName + " not found.", "waterMark", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						textLayer.FontName = "Arial";
					}
				}
			}
		}

		protected virtual void OnLayerGroupCreated(LayerGroup layerGroup)
		{
		}

		protected override void OnCollectionChanged(string propertyName, INotifyCollectionChanged collection, PropertyObjectChangedEventArgs eventArgs)
		{
			// Only added groups whose Settings is null are passed to OnLayerGroupCreated; groups
			// that already have settings are left alone.
			if (propertyName == "LayerGroups" && eventArgs.NewItems != null)
			{
				foreach (LayerGroup item in eventArgs.NewItems.OfType<LayerGroup>())
				{
					if (item.Settings == null)
					{
						OnLayerGroupCreated(item);
					}
				}
			}
		}

		protected void Save<T>(bool savePreview = false) where T : Profile
		{
			// This overload needs a file name from an earlier load or save. The preview is
			// rendered again when asked for, or when none is stored yet.
			if (string.IsNullOrEmpty(_fileName))
			{
				throw new IOException("No file name specified. Call the Save(string fileName) overload.");
			}
			if (savePreview || _previewImage == null)
			{
				Save<T>(_fileName, savePreviewImage: true);
			}
			else
			{
				Save<T>(_fileName);
			}
		}

		public void Save<T>(string fileName, Bitmap previewImage) where T : Profile
		{
			if (previewImage == null)
			{
				throw new ArgumentNullException("previewImage");
			}
			// The given bitmap becomes the preview, and the save runs with savePreviewImage false,
			// so that bitmap is written instead of a new render.
			_previewImage = previewImage;
			Save<T>(fileName);
		}

		protected virtual Bitmap RenderPreviewImage()
		{
			return null;
		}

		protected virtual string GetProfileVersion()
		{
			// Subclasses may override this; the result is written as the Version attribute on each
			// save.
			return Singleton<AppHelper>.Instance.Version;
		}

		protected void Save<T>(string fileName, bool savePreviewImage = false) where T : Profile
		{
			// Resolving stays off for every layer until serialization has finished, and is turned
			// back on for all layers afterwards.
			foreach (Layer layer in Layers)
			{
				layer.ResolveExpressions = false;
			}
			if (savePreviewImage || _previewImage == null)
			{
				_previewImage = RenderPreviewImage();
			}
			// Prompt variables are refreshed and OnSaving runs before the serializer, so whatever
			// they change is part of the written XML.
			RefreshPromptVariables();
			OnSaving();
			XmlSerializer serializer = SerializationHelper.GetSerializer<T>();
			// StreamWriter creates the file or overwrites it.
			using (StreamWriter streamWriter = new StreamWriter(fileName))
			{
				_version = GetProfileVersion();
				// GrfXVersion is the version of the assembly that defines T.
				_grfXVersion = typeof(T).Assembly.GetName().Version.ToString();
				serializer.Serialize(streamWriter, this);
				streamWriter.Close();
				// Once serialization succeeds, the layers and the profile are marked clean,
				// FileName is updated and announced, the changes are accepted, and OnSaved runs
				// last.
				foreach (Layer layer in Layers)
				{
					layer.ResolveExpressions = true;
					layer.IsDirty = false;
				}
				IsDirty = false;
				_fileName = fileName;
				OnNotifyPropertyChanged("FileName");
				AcceptChanges();
				OnSaved();
			}
		}

		protected byte[] SaveToBytes<T>() where T : Profile
		{
			// Sets ResolveExpressions to false on every layer while serializing; the layers that
			// resolved before (not those of a Save in progress) resolve again afterwards.
			List<Layer> resolvingLayers = Layers.Where(l => l.ResolveExpressions).ToList();
			Layers.ForEach(delegate(Layer l)
			{
				l.ResolveExpressions = false;
			});
			XmlSerializer serializer = SerializationHelper.GetSerializer<T>();
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				// MemoryStream.ToArray below returns the whole buffer whatever the stream
				// position.
				serializer.Serialize(memoryStream, this);
			}
			finally
			{
				resolvingLayers.ForEach(delegate(Layer l)
				{
					l.ResolveExpressions = true;
				});
			}
			memoryStream.Flush();
			return memoryStream.ToArray();
		}

		public void DisposeCaches()
		{
			// The cache is disposed and handlers are removed from the profile, its layers and the
			// editor context. The editor context is then disposed and cleared, while the resolver
			// only has its contexts reset.
			if (RendererCache != null)
			{
				RendererCache.Dispose();
			}
			this.RemoveAllEventHandlers();
			Layers.RemoveAllEventHandlers();
			if (_expressionResolver != null)
			{
				_expressionResolver.ResetContexts();
			}
			if (_profileEditorContext != null)
			{
				_profileEditorContext.RemoveAllEventHandlers();
				_profileEditorContext.Dispose();
				_profileEditorContext = null;
			}
		}

		protected override void OnDisposed()
		{
			// Besides the caches, the preview image is released here, since it is owned by the
			// profile.
			DisposeCaches();
			if (_previewImage != null)
			{
				_previewImage.Dispose();
				_previewImage = null;
			}
		}

		protected virtual void OnSaving()
		{
		}

		protected virtual void OnSaved()
		{
		}

		private static void ProfileReadyLayers<T>(LayerGroup g) where T : Profile
		{
			// ProfileReady is called on each direct layer of the group (g.Layers, not the
			// flattened list) and then on the group itself.
			g.Layers.ForEach(delegate(Layer l)
			{
				l.ProfileReady();
			});
			g.ProfileReady();
		}
	}
	/// <summary>
	/// Binds the concrete profile type, so every abstract save overload serializes with T's
	/// serializer and FromFile and DeepClone return T.
	/// </summary>
	public abstract class Profile<T> : Profile where T : Profile
	{
		public static T FromFile(string fileName)
		{
			return Profile.FromFile<T>(fileName);
		}

		public override byte[] SaveToBytes()
		{
			return SaveToBytes<T>();
		}

		public override void Save(bool savePreview = false)
		{
			Save<T>(savePreview);
		}

		public override void Save(string fileName, Bitmap previewImage)
		{
			Save<T>(fileName, previewImage);
		}

		public override void Save(string fileName, bool savePreviewImage = true)
		{
			Save<T>(fileName, savePreviewImage);
		}

		public T DeepClone()
		{
			return DeepClone<T>();
		}

		protected Profile()
		{
		}
	}
}
