using System;
using System.Reflection;
using log4net;

namespace Ixledor.Branding
{
    class ExternalTheme : Theme
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ExternalTheme));

        public static Theme Load(Type t, bool priveledged)
        {
            return Load(new Theme(), t, priveledged);
        }

        /// <summary>
        /// Builds on orig rather than a fresh theme, so any field the plugin type lacks, or
        /// declares with an incompatible type, keeps its earlier value. A null orig starts from an
        /// empty Theme.
        /// </summary>
        public static Theme Load(Theme orig, Type t, bool priveledged)
        {
            if (orig == null)
            {
                orig = new Theme();
            }
            try
            {
                // The type needs a public parameterless constructor. If anything throws, the error
                // is logged and orig is returned with whatever fields were already copied.
                object o = Activator.CreateInstance(t);
                // ExternalTheme adds no public fields, so this walks exactly the public fields
                // inherited from Theme.
                foreach (FieldInfo fi in typeof(ExternalTheme).GetFields())
                {
                    if (fi.IsPublic)
                    {
                        bool set = true;
                        bool restricted = false;
                        foreach (object attr in fi.GetCustomAttributes(true))
                        {
                            if (attr is RestrictedAttribute)
                            {
                                restricted = true;
                            }
                        }
                        // Fields marked [Restricted] are copied only from privileged plugins.
                        // Others keep the value already in orig.
                        if (restricted)
                        {
                            if (priveledged)
                            {
                                set = true;
                            }
                            else
                            {
                                set = false;
                            }
                        }
                        if (set)
                        {
                            // Matching is by field name only. The plugin's field may have a
                            // narrower type, but a property or a field of another type is ignored.
                            FieldInfo f = t.GetField(fi.Name);
                            if (f != null && fi.FieldType.IsAssignableFrom(f.FieldType))
                            {
                                fi.SetValue(orig, f.GetValue(o));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("exception loading external theme properties", e);
            }
            return orig;
        }
    }
}
