/*
 * Contract for a cloneable property object that holds the profile's file name, layer groups,
 * expression resolver and context settings, prompt variable values, and editor context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Drawing.Text;
using GalriTia.Common.Base;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.UserControls;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.Framework.Composition
{
    public interface IProfile: IPropertyObject, ICloneable
    {
        string FileName { get; }

        ObservableCollection<LayerGroup> LayerGroups { get; }

        ExpressionResolver ExpressionResolver { get; }

        ObservableCollection<ExpressionContextSettings> ExpressionContextSettings { get; }

        /// <summary>
        /// Layers is a plain read-only sequence, unlike the observable LayerGroups collection above
        /// it.
        /// </summary>
        IEnumerable<Layer> Layers { get; }

        bool IsDisposed { get; }

        ProfileEditorContext ProfileEditorContext { get; }

        ObservableCollection<PromptVariableValue> PromptVariableValues { get; }

        /// <summary>
        /// The only property here with a setter.
        /// </summary>
        bool ResolvePromptVariables { get; set; }
    }
}
