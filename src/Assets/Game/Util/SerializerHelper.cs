/*
 * Saves objects to files or strings and reads them back, either as indented XML through
 * XmlSerializer or as binary through BinaryFormatter. The two flag-taking file methods do the
 * work, and XmlSerialize, XmlDeserialize, BinarySerialize and BinaryDeserialize only pass the flag
 * to them. Every method catches any exception, logs it through UnityUtilities.Debugger.Error, and
 * reports failure as false, an empty string or null instead of throwing. Binary reads go through
 * the nested binder, which is built from the Type the caller asks for, so reading needs the same
 * type that was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityUtilities;

namespace Assets.Game.Util
{
    public static class SerializerHelper
    {
        /// <summary>
        /// Returns true only once the whole object has been written. FileMode.Create and
        /// XmlTextWriter both replace any file already at path.
        /// </summary>
        public static bool Serialize(object o, string path, bool isBinaryFile)
        {
            bool result = false;
            try
            {
                // Creates the parent folder first so that opening the file doesn't fail for a save
                // location that doesn't exist yet.
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }
                if (isBinaryFile)
                {
                    BinaryFormatter sl = new BinaryFormatter();
                    // 为二进制文件准备创建保存数据的文件 
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        // 序列化文件并保存数据文件
                        sl.Serialize(fs, o);
                        result = true;
                    }
                }
                else
                {
                    XmlSerializer xs = new XmlSerializer(o.GetType());
                    using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                        // adding its default xsi and xsd declarations to the root element.
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(string.Empty, string.Empty);
                        xs.Serialize(writer, o, ns);
                        result = true;
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any failure is logged and turned into false, including a null o in the XML
                // branch, where GetType throws.
                UnityUtilities.Debugger.Error("Serialize {0} found error {1}", o, ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Produces the same indented XML without namespace declarations as the file overload, but
        /// returns it as text; an empty string means failure.
        /// </summary>
        public static string Serialize(object o)
        {
            string result = string.Empty;
            try
            {
                XmlSerializer xs = new XmlSerializer(o.GetType());
                using (MemoryStream xmlStream = new MemoryStream())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(xmlStream, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(string.Empty, string.Empty);
                        xs.Serialize(writer, o, ns);
                        // Writing left the stream position at the end, so without this rewind
                        // ReadToEnd would return nothing.
                        xmlStream.Seek(0, SeekOrigin.Begin);
                        using (StreamReader sr = new StreamReader(xmlStream))
                        {
                            result = sr.ReadToEnd();
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                UnityUtilities.Debugger.Error("Serialize {0} found error {1}", o, ex);
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Returns null when the folder or file is missing, when reading throws, or when the
        /// content doesn't fit t.
        /// </summary>
        public static object Deserialize(Type t, string path, bool isBinaryFile)
        {

            object o = null;
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(path)) || !File.Exists(path)) return o;
                if (!isBinaryFile)
                {
                    XmlSerializer xs = new XmlSerializer(t);
                    using (XmlTextReader reader = new XmlTextReader(path))
                    {
                        // With no resolver, the reader doesn't fetch external entities or DTDs
                        // named in the file.
                        reader.XmlResolver = null;
                        o = xs.Deserialize(reader);
                    }
                }
                else
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // Any type name in the stream outside the binder's set throws inside
                    // Deserialize, so the whole read ends as null.
                    bf.Binder = new ExpectedTypesBinder(t);
                    using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        o = bf.Deserialize(file);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UnityUtilities.Debugger.Error("Deserialize {0} found error {1}", t, ex);
                o = null;
            }

            return o;

        }

        /// <summary>
        /// The string is encoded as UTF-8 bytes before parsing. A null xml makes GetBytes throw, so
        /// the method returns null.
        /// </summary>
        public static object Deserialize(Type t, string xml)
        {
            object o = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(t);
                using (MemoryStream xmlStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                {
                    o = xs.Deserialize(xmlStream);
                }
            }
            catch (System.Exception ex)
            {
                UnityUtilities.Debugger.Error("Deserialize {0} found error {1}", t, ex);
                o = null;
            }
            return o;
        }

        /// <summary>  
        /// XML序列化  
        /// </summary>  
        /// <param name="path">保存文件的路径</param>  
        /// <param name="o">要序列化的数据</param>  
        public static bool XmlSerialize(object o, string path)
        {
            return Serialize(o, path, false);
        }

        /// <summary>  
        /// XML反序列化  
        /// </summary>  
        /// <param name="path">要反序列化文件的路径</param>  
        /// <returns>反序列化后的数据</returns>  
        public static object XmlDeserialize(Type t, string path)
        {
            return Deserialize(t, path, false);
        }

        /// <summary>  
        /// 二进制文件序列化数据  
        /// </summary>  
        /// <param name="path">存储路径</param>  
        /// <param name="o">需要存储的数据</param>  
        public static bool BinarySerialize(object o, string path)
        {
            return Serialize(o, path, true);
        }

        /// <summary>  
        /// 读取二进制文件数据  
        /// </summary>  
        /// <param name="path">文件路径</param>  
        /// <returns>读取到的数据</returns>  
        public static object BinaryDeserialize(Type t, string path)
        {
            return Deserialize(t, path, true);
        }

        /// <summary>
        /// Lets a binary file build only the type asked for and the types its fields are made of,
        /// so a changed file cannot make the formatter create any other object.
        /// </summary>
        private class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Types the formatter may bind to. The constructor fills the set once by walking out
            /// from the requested type.
            /// </summary>
            private readonly HashSet<Type> allowed = new HashSet<Type>();

            public ExpectedTypesBinder(Type t)
            {
                Allow(t);
            }

            /// <summary>
            /// Adds t and then, recursively, its base type, array element type, generic arguments
            /// and the types of all its instance fields. When Add returns false the type was
            /// already seen, so the walk stops there; this keeps self-referencing types from
            /// recursing forever. For example, a class whose only field is an int[] brings in the
            /// class, object, int[], its base type System.Array, and int.
            /// </summary>
            private void Allow(Type t)
            {
                if (t == null || !allowed.Add(t))
                {
                    return;
                }
                Allow(t.BaseType);
                Allow(t.GetElementType());
                foreach (Type argument in t.GetGenericArguments())
                {
                    Allow(argument);
                }
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Allow(field.FieldType);
                }
                // A dictionary writes its pairs in place of its fields.
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    // Example: Dictionary<string,int> adds KeyValuePair<string,int>[], and the
                    // walk through that array adds KeyValuePair<string,int>, string and int.
                    Allow(typeof(KeyValuePair<,>).MakeGenericType(t.GetGenericArguments()).MakeArrayType());
                }
            }

            /// <summary>
            /// The formatter calls this for each type named in the stream. The name is resolved
            /// together with its assembly, and a type that can't be found, or isn't allowed, throws
            /// and aborts the read.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                // A field of a generic interface (a dictionary's comparer) takes a type that
                // implements it.
                if (type == null || !(allowed.Contains(type) || allowed.Any(a => a.IsInterface && a.IsGenericType && a.IsAssignableFrom(type))))
                {
                    throw new SerializationException(string.Format("{0} is not expected here", typeName));
                }
                return type;
            }
        }
    }
}
