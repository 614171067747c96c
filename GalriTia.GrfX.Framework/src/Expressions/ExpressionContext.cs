/*
 * Base for expression libraries: each subclass discovers its expression types, holds the data they
 * evaluate against, and loads extra data of its own when that data changes. Initialize must run
 * first, because it builds ExpressionsDictionary and sets Name. SetData then binds a profile or
 * composition object plus the current and batch images. It resets old data and calls OnDataChanged
 * only when the binding actually changes. Subclasses record source credits with AddAttribution,
 * and SetData returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.Generators;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Abstract class for creating an expression context for an expression library.
  /// Public methods will be available to all expressions that use this context.
  /// </summary>
  public abstract class ExpressionContext
  {
    /// <summary>
    /// Every SetData call returns this same list instance, and each reset clears it, so callers
    /// holding it see later changes.
    /// </summary>
    private readonly List<ExpressionAttribution> _attributions = new List<ExpressionAttribution>();

    /// <summary>
    /// Guards only the two SetData overloads.
    /// </summary>
    private object _lockObject = new object();
    private List<Type> _expressionTypes;
    private BatchImage _currentBatchImage;

    public IEnumerable<IExpression> Expressions
    {
      get { return ExpressionsDictionary.Values; }
    }

    public ExpressionContextSettings Settings
    {
      get { return OnGetSettings(); }
    }

    internal Dictionary<string, IExpression> ExpressionsDictionary { get; private set; }

    public IProfile Profile { get; private set; }

    public IProfileEditorCompositionObject CompositionObject { get; set; }

    public BatchImage CurrentBatchImage
    {
      get
      {
        // Reading the image when none is set throws an Info ExpressionException with the
        // NoPreviewImageSet code. HasCurrentBatchImage tests for an image without throwing.
        if (_currentBatchImage == null)
        {
          throw new ExpressionException(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.NoBatchImageSetForPreview"), ExpressionExceptionType.Info, ExpressionExceptionErrorCodes.NoPreviewImageSet);
        }

        return _currentBatchImage;
      }
      private set { _currentBatchImage = value; }
    }

    public bool HasCurrentBatchImage
    {
      get { return _currentBatchImage != null; }
    }

    public BatchImage[] BatchImages { get; private set; }

    public string Name { get; protected set; }

    [LocalizedProperty]
    public string Description { get; protected set; }

    /// <summary>
    /// True if the expression is being rendered in the editor, false otherwise
    /// </summary>
    public bool IsRenderingInEditor
    {
      get { return Profile.ProfileEditorContext != null; }
    }

    internal void Initialize()
    {
      Singleton<LocalizationHelper>.Instance.LocalizeObject(this);

      var type = GetType();

      var contextName = type.Name;
      var expressionType = typeof(IExpression);

      // Scans this context's assembly plus every loaded assembly, with Union dropping repeats, for
      // concrete IExpression types whose Expression<,> base takes this context type as its first
      // generic argument.
      _expressionTypes = GetType().Assembly.GetLoadableTypes().Union(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetLoadableTypes())).
                                                                Where(expressionType.IsAssignableFrom).
                                                                Where(t => !t.IsAbstract).
                                                                Where(t => t.IsSubclassOfRawGeneric(typeof(IExpression<,>))).
                                                                Where(t => t.GetBaseTypeOfType(typeof(Expression<,>)).GetGenericArguments().First() == type).ToList();

      // Name drops the suffix, e.g. ExifExpressionContext becomes Exif. Classes without the suffix
      // are rejected.
      if (!contextName.EndsWith("ExpressionContext"))
      {
        throw new InvalidOperationException(string.Format("Class name \"{0}\" must end with \"ExpressionContext\".", contextName));
      }

      Name = contextName.Remove(contextName.LastIndexOf("ExpressionContext", StringComparison.InvariantCulture));

      ExpressionsDictionary = new Dictionary<string, IExpression>();
      // Keys are upper-cased type names added in name order, so two types whose names differ only
      // by case make Add throw. Activator needs a parameterless constructor on each type.
      foreach (var foundExpressionType in _expressionTypes.OrderBy(e => e.Name))
      {
          ExpressionsDictionary.Add(foundExpressionType.Name.ToUpperInvariant(), Activator.CreateInstance(foundExpressionType) as IExpression);
      }

      // Expressions are initialized only after the dictionary is complete, so each
      // InitializeExpression call finds every sibling already listed in Expressions.
      foreach (var expression in Expressions)
      {
        expression.InitializeExpression(this);
      }
    }

    internal IEnumerable<ExpressionAttribution> SetData(IProfileEditorCompositionObject profileEditorCompositionObject, BatchImage currentBatchImage, IEnumerable<BatchImage> batchImages)
    {
      lock (_lockObject)
      {
        // The same composition object and image mean nothing changed: there is no reset and no
        // OnDataChanged call, and the attributions already gathered are returned.
        if (CompositionObject == profileEditorCompositionObject && _currentBatchImage == currentBatchImage)
        {
          return _attributions;
        }
        else
        {
            // The reset comes first, so DataReset fires and OnDataChanged starts from cleared
            // state. Profile is taken from the composition object.
            ResetData();
          CompositionObject = profileEditorCompositionObject;
          Profile = profileEditorCompositionObject.Profile;
          CurrentBatchImage = currentBatchImage;
          // A null batch image list becomes an empty array.
          BatchImages = batchImages == null ? new BatchImage[0] : batchImages.ToArray();

          OnDataChanged();
          return _attributions;
        }
      }
    }

    internal IEnumerable<ExpressionAttribution> SetData(IProfile profile, BatchImage currentBatchImage, IEnumerable<BatchImage> batchImages)
    {
      lock (_lockObject)
      {
        // This overload compares the profile instead of a composition object. A different profile
        // or image triggers a reset and reload.
        if (Profile == profile && _currentBatchImage == currentBatchImage)
        {
          return _attributions;
        }
        else
        {
          ResetData();
          Profile = profile;
          CurrentBatchImage = currentBatchImage;
          BatchImages = batchImages == null ? new BatchImage[0] : batchImages.ToArray();

          OnDataChanged();
          return _attributions;
        }
      }
    }

    /// <summary>
    /// Clears all bound data and attributions, lets the subclass drop its own data through
    /// OnDataReset, then raises DataReset.
    /// </summary>
    internal void ResetData()
    {
      CompositionObject = null;
      CurrentBatchImage = null;
      BatchImages = null;
      Profile = null;
      _attributions.Clear();
      OnDataReset();

      if (DataReset != null)
      {
        DataReset(this, EventArgs.Empty);
      }
    }

    protected virtual void OnDataChanged()
    {
    }

    /// <summary>
    /// Entries added here are returned by SetData and kept until the next reset.
    /// </summary>
    protected void AddAttribution(string name, string url = null)
    {
      _attributions.Add(new ExpressionAttribution(name, url));
    }

    protected virtual void OnDataReset()
    {
    }

    /// <summary>
    /// Contexts without settings keep the default null.
    /// </summary>
    protected virtual ExpressionContextSettings OnGetSettings()
    {
      return null;
    }

    public event EventHandler DataReset;
  }
}
