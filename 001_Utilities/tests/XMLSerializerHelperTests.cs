/*
 * Round-trips objects through XMLSerializerHelper: saving to a file and loading it back, loading
 * from a string, and loading cases expected to give the default. The file name is random per
 * test-class instance, so the tests do not share a file.
 */
using System.IO;
using System.Xml.Serialization;
using Xunit;

public class XMLSerializerHelperTests
{
    [XmlInclude(typeof(Derived))]
    public class Item
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }

    public class Derived : Item
    {
    }

    private readonly string _file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    [Fact]
    public void SaveData_ThenLoadData_GivesTheObjectBack()
    {
        Assert.True(XMLSerializerHelper.SaveData(_file, new Item { Name = "first", Count = 1 }));
        // The second save must replace the first, so loading returns "second".
        Assert.True(XMLSerializerHelper.SaveData(_file, new Item { Name = "second", Count = 2 }));

        Item item = XMLSerializerHelper.LoadData<Item>(_file);
        File.Delete(_file);

        Assert.Equal("second", item.Name);
        Assert.Equal(2, item.Count);
    }

    [Fact]
    public void LoadDataFromString_KeepsEveryCharacter()
    {
        var text = new StringWriter();
        // The XML text is produced by XmlSerializer directly, so only the string-loading path of
        // the helper is tested, including non-ASCII characters.
        new XmlSerializer(typeof(Item)).Serialize(text, new Item { Name = "Zażółć €", Count = 3 });

        Item item = XMLSerializerHelper.LoadDataFromString<Item>(text.ToString());

        Assert.Equal("Zażółć €", item.Name);
        Assert.Equal(3, item.Count);
    }

    [Fact]
    public void LoadData_OfMissingFileOrDerivedType_GivesDefault()
    {
        // The file has not been written yet, so loading a missing file is expected to return null
        // rather than throw.
        Assert.Null(XMLSerializerHelper.LoadData<Item>(_file));

        // The derived object is saved under the base type. Loading it back is expected to give
        // null, not the object.
        XMLSerializerHelper.SaveData<Item>(_file, new Derived { Name = "derived" });
        Item item = XMLSerializerHelper.LoadData<Item>(_file);
        File.Delete(_file);

        Assert.Null(item);
    }
}
