using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Xml.Serialization;

/// <summary>
/// Helper for Serialization operation
/// XmlSerializer许在创建的时候进行一次编译操作,那么应该尽量对其与对象相关联.在this模式下统一使用一个XmlSerializer对象进行操作可以利用其内部XmlSerializer机制.Map是一个Dictionary.
/// </summary>
[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
public static class XMLSerializerHelper
{
    /// <summary>
    /// Serializers are cached per type because building one is costly; the lookup is synchronized,
    /// so concurrent first use of a type adds it once.
    /// </summary>
    private static Dictionary<Type, XmlSerializer[]> _map;

    [MethodImpl(MethodImplOptions.Synchronized)]
    private static XmlSerializer[] GetXmlSerializerBy(Type type)
    {
        if (_map == null)
            _map = new Dictionary<Type, XmlSerializer[]>();

        if (_map.ContainsKey(type))
            return _map[type];

        // FromTypes returns one serializer per requested type, so index 0 is always the serializer
        // for the given type.
        XmlSerializer[] serializers = XmlSerializer.FromTypes(new Type[] {type});
        _map.Add(type, serializers);
        return serializers;
    }

    /// <summary>
    /// 将类写入Xml文件
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public static bool SaveData<T>(string fileName, T @object) where T : new()
    {
        if (@object == null || string.IsNullOrEmpty(fileName))
        {
            return false;
        }

        XmlSerializer[] serializers = GetXmlSerializerBy(typeof (T));
        var namespaces = new XmlSerializerNamespaces();
        // An empty prefix and namespace pair keeps the default xsi and xsd declarations out of the
        // written root element.
        namespaces.Add(string.Empty, string.Empty);

        // The object is serialized before the existing file is removed, so a failure leaves that file
        // as it was.
        var buffer = new MemoryStream();
        serializers[0].Serialize(buffer, @object, namespaces);

        // The existing file is removed first because CreateNew throws when the file is already
        // there.
        if (File.Exists(fileName))
            File.Delete(fileName);

        FileStream fstream = null;
        using (fstream = new FileStream(fileName, FileMode.CreateNew))
        {
            buffer.WriteTo(fstream);
            fstream.Close();
        }
        if (fstream != null)
            fstream.Dispose();
       
        return true;
    }

    public static bool SaveData<T>(Stream stream,T @object,string prefix="",string ns="") where T:new()
    {
        if(@object==null)
        {
            return false;
        }

        // This overload leaves the caller's stream open.
        XmlSerializer[] serializers = GetXmlSerializerBy(typeof(T));
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(prefix, ns);
        serializers[0].Serialize(stream, @object, namespaces);
        return true;
    }

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public static T LoadData<T>(string fileName) where T : new()
    {
        // A missing or empty path yields default(T) rather than an exception.
        if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            return default(T);

        XmlSerializer[] serializers = GetXmlSerializerBy(typeof (T));

        object obj;
        FileStream aStream = null;
        using (aStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
            obj = serializers[0].Deserialize(aStream);
            aStream.Close();
        }
        if (aStream != null)
            aStream.Dispose();

        // An exact type match is required, so a derived type read back also yields default(T).
        return (obj == null || obj.GetType() != typeof(T)) ? default(T) : (T)obj;
    }

    /// <summary>
    /// Loads the data from string.
    /// </summary>
    /// <param name="XmlBody">The XML body.</param>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public static T LoadDataFromString<T>(string XmlBody) where T : new()
    {
        XmlSerializer[] serializers = GetXmlSerializerBy(typeof (T));

        object obj;
        // The string is read as characters, so neither the system code page nor the declared
        // encoding changes them.
        StringReader reader = null;
        using (reader = new StringReader(XmlBody))
        {
            obj = serializers[0].Deserialize(reader);
            reader.Close();
        }
        if (reader != null)
            reader.Dispose();

        return (obj == null || obj.GetType() != typeof (T)) ? default(T) : (T) obj;
    }

    /// <summary>
    /// Loads the data from byte array.
    /// </summary>
    /// <param name="data">The data.</param>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public static T LoadDataFromBytes<T>(byte[] data) where T : new()
    {
        XmlSerializer[] serializers = GetXmlSerializerBy(typeof (T));

        object obj;
        MemoryStream memStream = null;
        using (memStream = new MemoryStream(data))
        {
            obj = serializers[0].Deserialize(memStream);
            memStream.Close();
        }
        if (memStream != null)
            memStream.Dispose();

        // A null data array makes the MemoryStream constructor throw before any parsing.
        return (obj == null || obj.GetType() != typeof (T)) ? default(T) : (T) obj;
    }
}
