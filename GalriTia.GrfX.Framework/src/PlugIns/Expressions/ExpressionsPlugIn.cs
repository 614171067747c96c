/*
 * Plug-in base that provides an ExpressionContext of type T and initializes each instance it is
 * given.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [BasePlugInInfo(PlugInType.InProcess)]
    public abstract class ExpressionsPlugIn<T> : PlugInBase<T>, IExpressionsPlugIn
        where T : ExpressionContext, new()
    {
        /// <summary>
        /// Casts the instance to T and calls Initialize on it; an instance of any other type throws
        /// InvalidCastException.
        /// </summary>
        protected override void OnInstanceCreated(object instance)
        {
            T expressionContext = (T)instance;
            expressionContext.Initialize();
        }
    }
}
