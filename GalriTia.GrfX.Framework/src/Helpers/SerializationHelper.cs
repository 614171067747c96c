/*
 * Builds XmlSerializer instances that know every plug-in and composition type that can appear in
 * serialized documents. On first read, the extra-type array gathers factory types of layer, image
 * effect and output writer plug-ins, the writers' settings types, expression context settings
 * types, fixed composition types, and every loaded type assignable to LayerGroupSettings. That
 * array is then cached, and GetSerializer passes it to each serializer it creates. Serializers are
 * cached per root type under a lock.
 */
using System;
using GalriTia.Common.Extensions;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.Helpers
{
    internal static class SerializationHelper
    {
        private static Type[] _availableSerializationTypes;
        /// <summary>
        /// Built on the first get and kept afterwards, so plug-ins or assemblies loaded after that
        /// first read are never included.
        /// </summary>
        public static Type[] AvailableSerializationTypes
        {
            get
            {
                if (_availableSerializationTypes == null)
                {
                    var availableTypes = PlugInHelper.Instance.GetFactoryTypesOfPlugInsOfType<ILayerPlugIn>();
                    availableTypes.AddRange(PlugInHelper.Instance.GetFactoryTypesOfPlugInsOfType<IImageEffectPlugIn>());
                    availableTypes.AddRange(PlugInHelper.Instance.GetFactoryTypesOfPlugInsOfType<IOutputWriterPlugIn>());
                    // Creates an instance of each output writer plug-in to read its SettingsType,
                    // and skips writers that report null.
                    availableTypes.AddRange(PlugInHelper.Instance.GetPlugInsOfType<IOutputWriterPlugIn>()
                        .Select(p => p.GetInstance<IOutputWriter>().SettingsType)
                        .Where(t => t != null));

                    // Add value context setting types
                    availableTypes.AddRange(from c in
                        (from p in PlugInHelper.Instance.GetPlugInsOfType<IExpressionsPlugIn>() select p.GetInstance()).
                            OfType<IExpressionContextWithSettings>()
                        select c.SettingsType);

                    // Add composition types
                    availableTypes.Add(typeof(LayerGroup));
                    availableTypes.Add(typeof(Placeholder));
                    availableTypes.Add(typeof(XBrush));
                    availableTypes.Add(typeof(XGradientStop));

                    // IsAssignableFrom matches LayerGroupSettings itself as well as every derived
                    // type found in any loaded assembly.
                    var layerGroupSettingsType = typeof(LayerGroupSettings);
                    availableTypes.AddRange(AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetLoadableTypes())
                        .Where(layerGroupSettingsType.IsAssignableFrom));

                    _availableSerializationTypes = availableTypes.ToArray();
                }
                return _availableSerializationTypes;
            }
        }

        private static readonly object lockObject = new object();
        /// <summary>
        /// One serializer per root type T, kept for the life of the process.
        /// </summary>
        private static readonly Dictionary<Type, XmlSerializer> XmlSerializers = new Dictionary<Type, XmlSerializer>();
        public static XmlSerializer GetSerializer<T>()
        {
            var type = typeof(T);
            XmlSerializer serializer;
            // The lock covers both the lookup and the creation, so concurrent first calls for the
            // same type cannot add it twice. The first call also builds
            // AvailableSerializationTypes while holding this lock.
            lock (lockObject)
            {
                if (!XmlSerializers.TryGetValue(type, out serializer))
                {
                    // The extra types let the serializer handle plug-in types that appear where
                    // the declared member type is a base type.
                    serializer = new XmlSerializer(type, AvailableSerializationTypes);
                    XmlSerializers.Add(type, serializer);
                }
            }

            return serializer;
        }
    }
}
