/*
 * Exercises the XmlUnit attribute-driven XML persistence: XmlUnitSave/XmlUnitLoad and the
 * XmlUnit<T> class. The Contractor model covers renamed elements, two kinds of ignored members,
 * enums written by name or number, a custom converter, lists, arrays and nested classes. The tests
 * check writing to a new or existing file, partial files, missing files, a null nested object that
 * later gets a value, and list items added between saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SolreTor.PublicCommons.XmlUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

using CustomTypeEnum = SolreTor.PublicCommons.Extensions.CustomTypeEnum;

/// <summary>
/// Explicit values make the numeric enum output checkable: Male is written as 1.
/// </summary>
public enum Sex
{
    Male = 1,
    Female = 2,
}

public class Location
{
    public string City { get; set; } = string.Empty;
    public int Floor { get; set; }
}

/// <summary>
/// Stores the whole list as one comma-joined element and splits it back on load. So Tags becomes
/// &lt;Tags&gt;a,b&lt;/Tags&gt; instead of indexed elements.
/// </summary>
public class CommaListConvert : CustomXmlTypeConvert
{
    public override string ObjectToXmlInnerText(object value) => string.Join(",", (List<string>)value);

    public override object XmlInnerTextToObject(string innerText, CustomTypeEnum xmlType, Type elementType) =>
        innerText.Split(',').ToList();
}

public class Contractor
{
    [CustomXmlName("单位名称")] public string Name { get; set; } = string.Empty;
    /// <summary>
    /// Both XmlIgnore and CustomXmlIgnore keep a member out of the file. After loading, Age and
    /// Secret keep their defaults 0 and "".
    /// </summary>
    [XmlIgnore] public int Age { get; set; }
    [CustomXmlIgnore] public string Secret { get; set; } = string.Empty;
    /// <summary>
    /// Combined with CustomXmlType(Enums), the enum is written by name unless isShowEnumName is
    /// false.
    /// </summary>
    [CustomXmlName("性别"), CustomXmlType(CustomTypeEnum.Enums)] public Sex Sex { get; set; }
    [CustomXmlName("单位地址")] public Location Location { get; set; } = new Location();
    [CustomXmlTypeConvert(typeof(CommaListConvert))] public List<string> Tags { get; set; } = new List<string>();
    /// <summary>
    /// Without a converter, a list is written as one element per item with its index appended:
    /// Tels0, Tels1.
    /// </summary>
    public List<string> Tels { get; set; } = new List<string>();
    public int[] Scores { get; set; } = Array.Empty<int>();
    public List<Location> Branches { get; set; } = new List<Location>();
    public DateTime Since { get; set; }
}

public class Branch
{
    public string Street { get; set; } = string.Empty;
    public int No { get; set; }
}

public class Shop
{
    public string Name { get; set; } = string.Empty;
    public List<Branch> Branches { get; set; } = new List<Branch>();
}

public class Badge
{
    public string Color { get; set; } = string.Empty;
    public int Count { get; set; }
}

public class Club
{
    public string Name { get; set; } = string.Empty;
    public Badge[] Badges { get; set; } = Array.Empty<Badge>();
}

public class XmlUnitTests
{
    private static Contractor Sample() => new Contractor
    {
        Name = "星光",
        Age = 30,
        Secret = "s",
        Sex = Sex.Female,
        Location = new Location { City = "杭州", Floor = 5 },
        Tags = new List<string> { "a", "b" },
        Tels = new List<string> { "110", "120" },
        Scores = new[] { 7, 8 },
        Branches = new List<Location> { new Location { City = "宁波", Floor = 2 } },
        Since = new DateTime(2020, 1, 2, 3, 4, 5),
    };

    [Fact]
    public void SaveAndLoad_RoundTripsAttributesListsArraysAndNestedClasses()
    {
        var path = Path.Combine(TestFiles.NewDir(), "contractor.xml");

        // The file does not exist yet, so XmlUnitSave creates it. Loading into a fresh Contractor
        // must restore everything that is not ignored.
        Sample().XmlUnitSave(path);
        var loaded = new Contractor().XmlUnitLoad(path);

        var xml = File.ReadAllText(path);
        Assert.Contains("<单位名称>星光</单位名称>", xml);
        Assert.Contains("<性别>Female</性别>", xml);
        Assert.Contains("<Tags>a,b</Tags>", xml);
        Assert.Contains("<Tels0>110</Tels0>", xml);
        Assert.DoesNotContain("Age", xml);
        Assert.DoesNotContain("Secret", xml);
        Assert.Equal(("星光", 0, "", Sex.Female), (loaded.Name, loaded.Age, loaded.Secret, loaded.Sex));
        Assert.Equal(("杭州", 5), (loaded.Location.City, loaded.Location.Floor));
        Assert.Equal(new[] { "a", "b" }, loaded.Tags);
        Assert.Equal(new[] { "110", "120" }, loaded.Tels);
        Assert.Equal(new[] { 7, 8 }, loaded.Scores);
        Assert.Equal(("宁波", 2), (loaded.Branches.Single().City, loaded.Branches.Single().Floor));
        Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), loaded.Since);
    }

    [Fact]
    public void Save_UpdatesAnExistingFile_AndWritesEnumsAsNumbersWhenAsked()
    {
        var path = Path.Combine(TestFiles.NewDir(), "contractor.xml");
        Sample().XmlUnitSave(path);
        var changed = Sample();
        changed.Sex = Sex.Male;
        changed.Tels = new List<string> { "999" };

        // Saving over the existing file rewrites Sex as the number 1. It also removes Tels1, so
        // the list shrinks to the single item.
        changed.XmlUnitSave(path, isShowEnumName: false);

        var xml = File.ReadAllText(path);
        Assert.Contains("<性别>1</性别>", xml);
        Assert.DoesNotContain("Tels1", xml);
        var loaded = new Contractor().XmlUnitLoad(path);
        Assert.Equal(Sex.Male, loaded.Sex);
        Assert.Equal(new[] { "999" }, loaded.Tels);
    }

    [Fact]
    public void Unit_WithoutNodeCreation_ThrowsForMissingNodes_AndLoadWithoutFileKeepsValues()
    {
        var path = Path.Combine(TestFiles.NewDir(), "contractor.xml");
        File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Contractor><单位名称>旧</单位名称></Contractor>");

        // With the third option false, Save does not create elements missing from the file and
        // throws KeyNotFoundException for Sample's extra members.
        var unit = new XmlUnit<Contractor>(path, new XmlUnitOption(true, true, false));
        Assert.Throws<KeyNotFoundException>(() => unit.Save(Sample()));
        var partial = new Contractor { Tels = new List<string> { "keep" } };
        // Load updates only members whose elements exist: Name comes from the file and Tels keeps
        // "keep". A missing file leaves the object unchanged.
        new XmlUnit<Contractor>(path).Load(partial);
        Assert.Equal("旧", partial.Name);
        Assert.Equal(new[] { "keep" }, partial.Tels);

        var untouched = new Contractor { Name = "原值" };
        new XmlUnit<Contractor>(Path.Combine(TestFiles.NewDir(), "none.xml")).Load(untouched);
        Assert.Equal("原值", untouched.Name);
    }

    [Fact]
    public void Save_AfterAFirstSaveWithANullNestedClass()
    {
        var path = Path.Combine(TestFiles.NewDir(), "contractor.xml");
        var unit = new XmlUnit<Contractor>(path);
        var contractor = Sample();
        contractor.Location = null;
        // The first save has no Location. The second save on the same unit must add that element
        // so the loaded City is "温州".
        unit.Save(contractor);
        contractor.Location = new Location { City = "温州", Floor = 3 };

        unit.Save(contractor);

        Assert.Equal("温州", new Contractor().XmlUnitLoad(path).Location.City);
    }

    [Fact]
    public void Load_ReadsAFileCreatedAfterTheUnit()
    {
        var path = Path.Combine(TestFiles.NewDir(), "contractor.xml");
        var unit = new XmlUnit<Contractor>(path);
        // The file is written after the unit is built, so Load must read the file at call time.
        Sample().XmlUnitSave(path);

        var loaded = new Contractor();
        unit.Load(loaded);

        Assert.Equal("星光", loaded.Name);
    }

    [Fact]
    public void Save_OverAnExistingFile_WritesTheMembersOfListItems()
    {
        var path = Path.Combine(TestFiles.NewDir(), "shop.xml");
        var shop = new Shop { Name = "s1", Branches = new List<Branch> { new Branch { Street = "a", No = 1 } } };
        new XmlUnit<Shop>(path).Save(shop);
        shop.Branches.Add(new Branch { Street = "b", No = 2 });

        // The second save runs over an existing file with one more Branch. Both items must keep
        // their Street and No, in order.
        new XmlUnit<Shop>(path).Save(shop);

        var loaded = new Shop();
        new XmlUnit<Shop>(path).Load(loaded);
        Assert.Equal(new[] { "a:1", "b:2" }, loaded.Branches.Select(b => $"{b.Street}:{b.No}"));
    }

    [Fact]
    public void SaveAndLoad_AnArrayOfAClassUsedNowhereElse()
    {
        var path = Path.Combine(TestFiles.NewDir(), "club.xml");
        // Badge occurs only as an array element type, and its members must still round-trip in
        // order.
        new Club { Name = "c1", Badges = new[] { new Badge { Color = "gold", Count = 3 }, new Badge { Color = "red", Count = 1 } } }.XmlUnitSave(path);

        var loaded = new Club().XmlUnitLoad(path);

        Assert.Equal(new[] { "gold:3", "red:1" }, loaded.Badges.Select(b => $"{b.Color}:{b.Count}"));
    }
}
