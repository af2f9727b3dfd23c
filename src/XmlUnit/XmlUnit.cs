/*
 * Maps the properties of a class to an XML file and back by reflection, with attributes that
 * rename elements, skip properties, force the value type used when reading, or plug in a text
 * converter. XmlUnit<T> keeps one XmlDocument and a property cache; Save either builds the whole
 * tree through the Init methods when the file is missing, or reloads the file and updates matching
 * elements through LoopDeelSave and its helpers, while Load reloads it and walks the same element
 * names through LoopDeelLoad. Each property becomes a child element; lists and arrays become
 * numbered child elements, types that IsCustomType accepts become nested elements, and everything
 * else becomes inner text. The root element carries the object's type name, and Load and Save of
 * an existing file throw if it is missing. XmlUnitOption steers file and element creation and enum
 * text, and XmlUnitExtenses wraps a one-call save or load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.ExtensionsToValue;

namespace SolreTor.PublicCommons.XmlUnit;

using CustomTypeEnum = SolreTor.PublicCommons.Extensions.CustomTypeEnum;


/// <summary>
/// 用于定义 XML 的XName
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class CustomXmlNameAttribute: Attribute
{
    /// <summary>
    /// XName replaces the property name as the element name in Init, Save and Load alike, so
    /// changing it means existing files no longer match: Load skips the property and Save throws or
    /// adds a new element, depending on CreteXmlNodeIfNotExists. It must be a valid XML name or
    /// CreateElement throws.
    /// </summary>
    public string XName { get; set; } = string.Empty;  
    public CustomXmlNameAttribute( string name)
    {
        this.XName = name;
    }
}

/// <summary>
/// 用于定义 XML 的类型
/// </summary>
[AttributeUsage(AttributeTargets.Property   )]
public class CustomXmlTypeAttribute: Attribute
{
    /// <summary>
    /// XType is read only on Load, where CalcInnerText2Object uses it in place of the type detected
    /// from the property; CustomTypeEnum.Null counts as not set. Saving never consults it.
    /// </summary>
    public CustomTypeEnum XType { get; set; } = CustomTypeEnum.String;  
    public CustomXmlTypeAttribute( CustomTypeEnum type)
    {
        this.XType = type;
    }
}

/// <summary>
/// 用于定义 XML Ignore
/// </summary>
[AttributeUsage(AttributeTargets.Property   )]
public class CustomXmlIgnoreAttribute: Attribute
{
    /// <summary>
    /// Either this attribute or the standard XmlIgnoreAttribute makes IsXmlIgnore true; such
    /// properties get no element and are neither written nor read.
    /// </summary>
    public CustomXmlIgnoreAttribute()
    {
    }
}

/// <summary>
/// 用于定义 XML InnerText 到 Object
/// </summary>
public class CustomXmlTypeConvertAttribute: Attribute
{
    /// <summary>
    /// The type is instantiated by full name from its own assembly on every conversion, so it needs
    /// a public parameterless constructor; a property carrying it is never handled as a list, array
    /// or nested class, and the converter's text is the element's whole content.
    /// </summary>
    public Type ConvertClassType { get; set; } = null!;  
    public CustomXmlTypeConvertAttribute( Type ConvertClassType)
    {
        this.ConvertClassType = ConvertClassType;
    }
}

/// <summary>
/// 用于定义 XML InnerText 到 Object
/// </summary>
public class CustomXmlTypeConvert
{
    /// <summary>
    /// Used when a subclass does not override it: null becomes "" and anything else its ToString.
    /// </summary>
    public virtual string ObjectToXmlInnerText(object value)
    {
        return  value?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// innerText comes straight from the element ("" for an empty one); xmlType is already resolved
    /// with Null mapped to String, and elementType is the declared property type.
    /// </summary>
    public virtual object XmlInnerTextToObject(  string innerText,CustomTypeEnum xmlType, Type elementType)
    {
       // 若无特殊处理，默认按照转换的类型进行转换
       return innerText.ToValue(xmlType, elementType);
    } 
}
  

/// <summary> 
///  使用XmlUnit进行Xml文件读取：
///  范例如下：
///  
/// 
/// 
/// 类型 [CustomXmlIgnore]或 [XmlIgnore] 表示忽略该XmlNode的读取
/// 类型 [CustomXmlName("自定义节点名称")] 表示对应XML节点名称
/// 类型 [CustomXmlType(CustomTypeEnum.Enums)]  @ CalcCustomTypeEnum 表示对应XML节点使用自定义类型，以提高代码运行速度 。如自定义枚举类型为数字，则需要标记该类型，否则会出现性能问题。
/// 类型 [CustomXmlTypeConvert()] 表示对应XML节点使用自定义类型转换类，以提高代码运行速度。如不支持的特殊类型或红泛型，需自定义转换类型。
/// 
/// 
///   示例：
/// 
/// =======================       程序代码如下      ======================
/// 
///  public class Contractor
///    {
///        private string _path = "entity.xml";
///        private XmlUnit<Contractor> _unit ;
///    
///        public Contractor()
///        {
///         _unit =new XmlUnit<Contractor>(_path);
///        }
///    
///        [CustomXmlName("单位名称")]  public string Name { get; set; }= string.Empty;
///        [XmlIgnore]  public int Age { get; set; }
///        [CustomXmlName("性别"), CustomXmlType(CustomTypeEnum.Enums)]   public Sex Sex { get; set; }
///        [CustomXmlName("单位地址")]   public Location Location { get; set; } = new Location();
///    
///    
///        private List<string> _temps= new List<string>();
///        [CustomXmlTypeConvert(typeof(DeelCustomConvert))]
///        public List<string> Temps { get => _temps ; set => _temps =value; }
///    
///        [CustomXmlName("联络电话")]  public List<string> ContranctTels { get; set; }= new List<string>();
///        [CustomXmlTypeConvert( typeof(DeelCustomConvert))]
///        public List<string> Tels { get; set; }= new List<string>();
///    
///        public void AddNewTel(string tel)
///        {
///            if(!this.Temps.Contains(tel)) this.Temps.Add(tel);
///        }
///    
///        public void Save()
///        {
///            this.Save(this);
///        }
///    
///        public void Load()
///        {
///            this.Load(this);
///        }
///    }
///    
///      public class DeelCustomConvert :  CustomXmlTypeConvert
///    {
///        public override string ObjectToXmlInnerText(object value)
///        {
///            return value == null ? string.Empty:(  value as List<string>).Contact();
///        }
/// 
///        public override object XmlInnerTextToObject(string innerText, CustomTypeEnum xmlType, Type elementType)
///        {
///            innerText = string.IsNullOrWhiteSpace(innerText) ? string.Empty : innerText;
///            return innerText.Split(",").ToList();
///        }
/// 
///    }
/// 
/// 
/// </summary>
/// <typeparam name="T"></typeparam>
public class XmlUnit<T> where T : class, new()
{
    /// <summary>
    /// Its existence on disk decides, on each call, whether Save writes a new file or updates one
    /// and whether Load does anything.
    /// </summary>
    private string _path;
    /// <summary>
    /// One document serves both Save and Load; both reload it from disk before reading or updating
    /// existing nodes, so changes made to the file elsewhere are picked up.
    /// </summary>
    private XmlDocument _doc = new XmlDocument();
    /// <summary>
    /// Built once, on the first CalcProperties call, from the type passed then, and reused for
    /// every later lookup in this unit.
    /// </summary>
    private Dictionary<string,PropertyInfo[]>? _propertyInfosDictionary = null;
    /// <summary>
    /// Equal to the parameterless defaults: file creation on, creation of missing elements off,
    /// enum names written.
    /// </summary>
    private XmlUnitOption _option = new XmlUnitOption(true);

    /// <summary>
    /// xml文件地址
    /// </summary>
    /// <param name="path"></param>
    /// <param name="option"></param>
    public XmlUnit(string path ,XmlUnitOption? option = null)
    {
        // A null option keeps the defaults above.
        if(option!= null) _option = option;
        this._path = path;
        // An existing file is parsed at once, so a malformed file throws here rather than on Save
        // or Load.
        FileInfo fileInfo = new FileInfo(_path);
        if (fileInfo.Exists)
        {
            _doc.Load(_path);
        }
        else
        {
            // A missing file gives a document holding only the declaration; Init adds the root
            // element on the first Save.
            XmlDeclaration dec = _doc.CreateXmlDeclaration("1.0", "utf-8", null);
            _doc.AppendChild(dec);
        }
    }

    /// <summary>
    /// Returns the cached properties of type, or an empty array when the cache has no entry for it,
    /// so callers never receive null.
    /// </summary>
    protected PropertyInfo[] CalcProperties( Type type)
    {
        if(_propertyInfosDictionary == null) _propertyInfosDictionary = type.CalcPropertiesDictionary();
        PropertyInfo[] propertys = Array.Empty<PropertyInfo>();
        _propertyInfosDictionary.TryGetValue(type.CalcPropertiesDirSingleKeyStr(), out propertys);
        // TryGetValue sets the out value to null on a miss, overwriting the empty default, hence
        // this reset.
        if(propertys==null) propertys =Array.Empty<PropertyInfo>();
        return propertys;
    }

    /// <summary>
    /// For an array returns its element type, for a list its first generic argument
    /// (List&lt;int&gt; gives int), and null for any other type.
    /// </summary>
    protected  Type GetElementTypeOrGenericTypeArguments(Type type)
    {
       var subType = type.GetElementType();
       if(type.IsList())
       {
          subType = type.GenericTypeArguments.FirstOrDefault();
       }

       return subType!;
    }

    #region Init
    /// <summary>
    /// Precondition: _doc has no document element yet, because an XmlDocument accepts only one and
    /// AppendChild would throw; Save calls this only when the file is missing.
    /// </summary>
    protected void Init(T obj)
    {
        PropertyInfo[] PropertyInfos = CalcProperties( obj?.GetType() ?? typeof(T));
        // The root is named after the runtime type (or T when obj is null), the same name Save and
        // Load look up later; a name that is not a valid XML name, such as a generic type name
        // with its backtick, makes CreateElement throw.
        XmlElement parent = _doc.CreateElement(obj?.GetType().Name ??(typeof(T).Name));
        _doc.AppendChild(parent);

        foreach (PropertyInfo item in PropertyInfos)
        {
            if (IsXmlIgnore(item))
            {
                continue;
            }
            LoopDeelInit(obj, item, parent);
        }
    }

    /// <summary>
    /// IsXmlIgnore
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool IsXmlIgnore(PropertyInfo info)
    {
        // A null info yields false through the null-conditional calls, which lets the nested
        // collection and class helpers pass null for info.
        var customXmlIgnore = info?.GetCustomAttribute<CustomXmlIgnoreAttribute>();
        if(customXmlIgnore!=null) return true;
        var xmlIgnore = info?.GetCustomAttribute<XmlIgnoreAttribute>();
        if(xmlIgnore!=null) return true;
        return false;
    }


    #endregion Init

    #region Load

    /// <summary>
    /// Fills obj in place: properties without a matching element keep their current values, and
    /// nothing happens at all when the file is missing.
    /// </summary>
    public void Load(T obj)
    {
        if(!IsHasConfigXml()) return;
        // The file is read again, so one written after this unit was made is seen.
        _doc.Load(_path);
        PropertyInfo[] PropertyInfos = CalcProperties(obj?.GetType() ??  typeof(T));
        // XPath from the document selects the root element by type name; a file written for
        // another class, or for an instance of a subclass, has a different root and Load throws
        // below.
        XmlNode? parent = _doc.SelectSingleNode(obj?.GetType().Name ??  typeof(T).Name);
        if (parent == null)
        {
            throw new KeyNotFoundException("没有找到 " + (obj?.GetType().Name ??  typeof(T).Name) + " 对应的 XmlNode.");
        }
        foreach (var item in PropertyInfos)
        {
            if (IsXmlIgnore(item))
            {
                continue;
            }
            LoopDeelLoad(obj, item, parent);
        }
    }

    /// <summary>
    /// Checks the disk on each call rather than the state of _doc.
    /// </summary>
    public  bool IsHasConfigXml()
    {
        FileInfo fileInfo = new FileInfo(_path);
        return  fileInfo.Exists;
    }

    #endregion Load


    #region Save 

    /// <summary>
    /// Save
    /// </summary>
    /// <param name="obj"></param>
    public void Save(T obj)
    {
        // The runtime type is used, so a derived instance is mapped with its own properties and
        // root name.
        var type = obj?.GetType() ?? typeof(T);
        PropertyInfo[] PropertyInfos = this.CalcProperties(type);
        FileInfo fileInfo = new FileInfo(_path);
        // A missing file means a full first write via Init; an existing file is updated element by
        // element.
        if (!fileInfo.Exists)
        {
            // With CreateXmlIfNotExists off, no file is created.
            if (!_option.CreateXmlIfNotExists) return;
            // Init builds the whole tree from obj's current values, including nested classes and
            // list items.
            Init(obj);
            // File.Create makes an empty file and the using disposes its stream at once, so
            // _doc.Save can write into it.
            if( _option.CreateXmlIfNotExists && !IsHasConfigXml())
            using (File.Create(_path))
            {
            }

            _doc.Save(_path);
        }
        else
        {
            // Reloading drops any in-memory nodes and starts from the file's current content.
            _doc.Load(_path);
            XmlNode? parent = _doc.SelectSingleNode(obj?.GetType().Name ??  typeof(T).Name);
            if (parent == null)
            {
                throw new KeyNotFoundException("没有找到 " + (obj?.GetType().Name ??  typeof(T).Name) + " 对应的 XmlNode.");
            }

            foreach (PropertyInfo item in PropertyInfos)
            {
                if (IsXmlIgnore(item))
                {
                    continue;
                }
                // Each property updates its element or, when allowed, creates it; existing
                // elements keep their order and new ones are added at the end.
                LoopDeelSave(obj, item, parent);
            }
            _doc.Save(_path);
        }

    }


    #endregion Save

    #region Init 
    /// <summary>
    /// Init
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="info"></param>
    /// <param name="rootNode"></param>
    /// <param name="isTopLevel"></param>
    protected void LoopDeelInit(object? obj, PropertyInfo info, XmlNode rootNode, bool isTopLevel = true)
    {
        if (IsXmlIgnore(info)) return;
        var name = info?.GetCustomAttribute<CustomXmlNameAttribute>();
        // CustomXmlName wins over the property name; Save and Load use the same rule, so all three
        // address the same elements.
        string nodeCaption = name?.XName ?? info!.Name;
        XmlElement element = _doc.CreateElement(nodeCaption);
        // As in Save, a null parent object gives the default value, so a null nested class still
        // gets its member elements in a new file and a later Save finds them.
        var value = obj == null ? TypeAndPropertyInfoExtensions.CalcDefualtValue(StringConvertExtensions.ToCustomTypeEnum(info!.PropertyType)) : info.GetValue(obj);
        // The declared type decides handling here, whereas LoopDeelSave decides collection
        // handling by the runtime type of the value.
        var subType = info.PropertyType;

        if (element == null) return;

        CustomXmlTypeConvertAttribute? typeConvert = info.GetCustomAttribute<CustomXmlTypeConvertAttribute>();
        // Both helpers always run; only when neither claims the property is its value written as
        // inner text, so a collection gets item children and a nested class gets one child per
        // member.
        bool isDeelSubArray = InitSinleArray(subType, typeConvert, value, nodeCaption, info, element );
        bool isDeelClass = InitSinleClass(subType, typeConvert, value, element);
        if( !isDeelClass && !isDeelSubArray) element.InnerText = CalcObject2InnerText(info, obj,  typeConvert );

        rootNode.AppendChild(element);
    }

    /// <summary>
    /// InitSinleArray
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="typeConvert"></param>
    /// <param name="subObj"></param>
    /// <param name="nodecaption"></param>
    /// <param name="info"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    protected bool InitSinleArray(Type subType, CustomXmlTypeConvertAttribute? typeConvert, object? subObj, string nodecaption, PropertyInfo info, XmlNode node, Type? innerType = null )
    {
        bool isDeelSubArray = false;
        bool isSubList = false;
        // The property counts as a collection when it is an array or list and has no converter
        // type; the result is returned even when the property is ignored or empty.
        isDeelSubArray = IsDeelInitSubArray(subType, typeConvert!, out isSubList);

        if (IsXmlIgnore(info)) return isDeelSubArray;
        if (isDeelSubArray)
        {
            // A null or empty collection writes no children, leaving the element empty; Load later
            // turns that into an empty collection.
            if (subObj is IList this_arr && this_arr.Count > 0)
            {
                int index = 0;
                foreach (var item in this_arr)
                {
                    var type = info?.PropertyType ?? innerType;
                    Type? t = GetElementTypeOrGenericTypeArguments( type!);
                    // Items become numbered siblings, caption plus index: for a property Tels,
                    // Tels0, Tels1 and so on. Load ignores these names and reads children in
                    // order.
                    XmlElement subElement = _doc.CreateElement($"{nodecaption}{index++}");
                    bool isSubList2;
                    bool isSubDeelSubArray = IsDeelInitSubArray(t, typeConvert, out isSubList2);
                    if (isSubDeelSubArray)
                    {
                        // Nested collections advance index a second time for their own prefix:
                        // with outer caption X the first item is X0 holding X1_0, X1_1, and the
                        // next outer item is X2.
                        InitSinleArray(t, null, item, $"{nodecaption}{index++}_", null, subElement, t);
                    }
                    bool isSubDeelClass = IsDeelInitSubClass(t, null);
                    if (isSubDeelClass)
                    {
                        // Class items get one child per member, filled from item, or with defaults
                        // when item is null.
                        isSubDeelClass = isSubDeelClass && InitSinleClass(t, null, item, subElement);
                    }

                    if (!isSubDeelClass && !isSubDeelSubArray) {
                        // With info null, CalcObject2InnerText writes the item itself; no
                        // converter type is set here, since one would have stopped collection
                        // handling.
                        subElement.InnerText = CalcObject2InnerText(null, item, typeConvert);
                    }
                    node.AppendChild(subElement);
                }
 
            }
        }

        return isDeelSubArray;

    }

        protected bool IsDeelInitSubArray(Type subType,CustomXmlTypeConvertAttribute? typeConvert , out bool isSubList )
    {
        isSubList = subType.IsList();
       // Equality binds tighter than |, which binds tighter than &&, so this reads (IsArray or
       // IsList) and no converter type; the Save and Load variants use the same test.
       var isDeelSubArray = subType.IsArray | isSubList && typeConvert?.ConvertClassType == null;
       return isDeelSubArray;
       
    }

    /// <summary>
    /// InitSinleClass
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="typeConvert"></param>
    /// <param name="subObj"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    protected bool InitSinleClass(Type subType, CustomXmlTypeConvertAttribute? typeConvert, object? subObj, XmlNode node)
    {
        // Applies when IsCustomType holds and no converter type is set; every member gets its own
        // element under node, with default values when subObj is null.
        bool isDeelClass = IsDeelInitSubClass(subType, typeConvert);
        if (isDeelClass)
        {
            var subPropertyInfos = this.CalcProperties(subType);
            foreach (var subPropertyInfo in subPropertyInfos)
            {
                if (IsXmlIgnore(subPropertyInfo))
                {
                    continue;
                }
                LoopDeelInit(subObj, subPropertyInfo, node);
            }


        }
        return isDeelClass;
    }
    /// <summary>
    /// Same class test as IsDeelSaveSubClass and IsDeelLoadSubClass.
    /// </summary>
    protected bool IsDeelInitSubClass(Type subType, CustomXmlTypeConvertAttribute? typeConvert)
    {
        return subType.IsCustomType() && typeConvert?.ConvertClassType == null;
    }
    #endregion Init


    #region Save Load 
    /// <summary>
    /// Save
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="info"></param>
    /// <param name="rootNode"></param>
    /// <param name="isTopLevel"></param>
    protected void LoopDeelSave(object? obj, PropertyInfo info, XmlNode rootNode, bool isTopLevel = true)
    {

        if (IsXmlIgnore(info)) return;
        var name = info?.GetCustomAttribute<CustomXmlNameAttribute>();
        string nodecaption = name?.XName ?? info!.Name;
        // Looks only among direct children of rootNode, and only the first element with this name
        // is updated.
        var node = rootNode.SelectSingleNode(nodecaption);
        var value = obj == null ? TypeAndPropertyInfoExtensions.CalcDefualtValue(StringConvertExtensions.ToCustomTypeEnum(info!.PropertyType)) :  info.GetValue(obj);
        // A null value falls back to the declared type. Collection detection uses this type at
        // every level; class handling uses it only at the top level and the declared type below.
        var subType = value?.GetType() ?? info.PropertyType;

        if (node == null)
        {
            // Under the default option, a property whose element is missing from an existing file
            // makes Save throw; XmlUnitSave turns element creation on by default.
            if (!_option.CreteXmlNodeIfNotExists)
            {
                throw new KeyNotFoundException("没有找到 " + (name?.XName ?? info!.Name) + " 对应的 XmlNode.");
            }

            node = _doc.CreateElement(nodecaption);
            rootNode.AppendChild(node);
        }

        CustomXmlTypeConvertAttribute? typeConvert = info.GetCustomAttribute<CustomXmlTypeConvertAttribute>();
        // value may be null here; SaveSinleArray then clears the element and writes no items.
        bool isSaveSinleArray = this.SaveSinleArray(subType, typeConvert, value!, nodecaption, info, node);
        bool isDeelClass = SaveSinleClass(isTopLevel ? subType : info.PropertyType, typeConvert, value, node);

        // Setting InnerText replaces everything the element held, child elements included.
        if ( !isSaveSinleArray && !isDeelClass ) node.InnerText =CalcObject2InnerText(info, obj, typeConvert);
    }

    /// <summary>
    /// SaveSinleArray
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="typeConvert"></param>
    /// <param name="subObj"></param>
    /// <param name="nodecaption"></param>
    /// <param name="info"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    protected bool SaveSinleArray(Type subType, CustomXmlTypeConvertAttribute? typeConvert, object subObj, string nodecaption, PropertyInfo info, XmlNode node, Type? innerType = null)
    {
        bool isDeelSubArray = false;
        bool isSubList = false;
        isDeelSubArray = IsDeelSaveSubArray( subType, typeConvert ,out isSubList);
        if (IsXmlIgnore(info)) return isDeelSubArray;
        if (isDeelSubArray)
        {
            IList? this_arr = subObj as IList;
            // Clearing happens before the count check, so saving an empty or null collection
            // removes every old item element; RemoveAll also drops the element's attributes.
            node.RemoveAll();
            if (this_arr?.Count > 0 )
            {
                int index = 0;
                foreach (var item in this_arr)
                {
                    var type1 = info?.PropertyType ??innerType;
                    Type? t = GetElementTypeOrGenericTypeArguments( type1!);
                    // Same numbering as InitSinleArray, so a first write and later saves produce
                    // identical names.
                    string subNodeCaption =$"{nodecaption}{index++}";
                    XmlElement? subElement = null;
                    XmlElement? nodex = node as XmlElement;
                    if(nodex!= null)
                    {
                        subElement = nodex.SelectSingleNode(subNodeCaption) as XmlElement;
                    }
                    // After RemoveAll the lookup above finds nothing, so each item element is
                    // created here and appended in list order.
                    if (subElement== null) subElement = _doc.CreateElement(subNodeCaption);
                    bool isSubList2;
                    bool isSubDeelSubArray = this.IsDeelSaveSubArray( t, typeConvert ,out isSubList2);

                    if (isSubDeelSubArray)
                    {
                        // The inner call passes null info and the element type as innerType,
                        // following the X0, X1_0, X2 naming shown in InitSinleArray.
                        SaveSinleArray(t, null, item, $"{nodecaption}{index++}_", null, subElement, t);
                    }
                    bool isSubDeelClass = IsDeelSaveSubClass( t, null);
                    if (isSubDeelClass)
                    {
                        // The element is new, so its members are written as on a first save.
                        isSubDeelClass = isSubDeelClass && InitSinleClass(t, null, item, subElement);
                    }

                    if (!isSubDeelClass && !isSubDeelSubArray) {
                        subElement.InnerText = CalcObject2InnerText(null, item, typeConvert);
                    }
                        node.AppendChild(subElement);
                }
            }

        }

        return isDeelSubArray;
    }

        protected bool IsDeelSaveSubArray(Type subType,CustomXmlTypeConvertAttribute? typeConvert , out bool isSubList)
    {
        isSubList = subType.IsList();
       var isDeelSubArray = subType.IsArray | isSubList && typeConvert?.ConvertClassType == null;
       return isDeelSubArray;
       
    }


    /// <summary>
    /// save
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="typeConvert"></param>
    /// <param name="subObj"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    protected bool SaveSinleClass(Type subType, CustomXmlTypeConvertAttribute? typeConvert, object? subObj, XmlNode node)
    {
        bool isDeelClass = this.IsDeelSaveSubClass( subType, typeConvert);
        if (isDeelClass)
        {
            // Members come from the runtime type of subObj when it exists, so a derived object
            // stores its extra members; a null subObj falls back to subType and saves defaults.
            var subPropertyInfos = CalcProperties(subObj?.GetType()??subType);
            foreach (var subPropertyInfo in subPropertyInfos)
            {
                if (IsXmlIgnore(subPropertyInfo))
                {
                    continue;
                }
                // Passing false makes deeper levels choose class handling by the declared property
                // type.
                LoopDeelSave(subObj, subPropertyInfo, node,false);
            }
        }
        return isDeelClass;
    }

    protected bool IsDeelSaveSubClass(Type subType, CustomXmlTypeConvertAttribute? typeConvert)
    {
        return subType.IsCustomType() && typeConvert?.ConvertClassType == null;
    }

    /// <summary>
    /// Load
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="info"></param>
    /// <param name="rootNode"></param>
    /// <param name="isTopLevel"></param>
    protected void LoopDeelLoad(object? obj, PropertyInfo info, XmlNode rootNode, bool isTopLevel = true)
    {
        if (IsXmlIgnore(info)) return;
        var name = info?.GetCustomAttribute<CustomXmlNameAttribute>();
        var typeInfo = info?.GetCustomAttribute<CustomXmlTypeAttribute>();
        CustomXmlTypeConvertAttribute? typeConvert = info.GetCustomAttribute<CustomXmlTypeConvertAttribute>();
        string nodecaption = name?.XName ?? info!.Name;

        // A missing element leaves the property untouched instead of resetting it, so files
        // written before the property existed still load.
        var node = rootNode.SelectSingleNode(nodecaption);
        if (node == null) return;

        // The current value is passed on, so an existing nested object is filled in place rather
        // than replaced.
        var value =info?.GetValue(obj);
        var subType = info!.PropertyType;
        IList? array = null;
        bool isDeelSubArray = this.LoadSinleArray(subType, typeConvert, value!, nodecaption, info, node, obj, typeInfo, null, out array);
        // subType already is the declared type, so both branches of the ternary pass the same
        // type.
        bool isDeelClass = this.LoadSinleClass(isTopLevel?subType:info.PropertyType, typeConvert, value!, node, obj, info);
        // Text conversion runs for every property, but its result is assigned only when neither a
        // collection nor a class was handled above.
        object? inneObj = this.CalcInnerText2Object(info, node, typeInfo, typeConvert);
        if ( !isDeelClass && !isDeelSubArray)  info.SetValue(obj, inneObj);
    }

    /// <summary>
    /// Load 
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="typeConvert"></param>
    /// <param name="subObj"></param>
    /// <param name="nodecaption"></param>
    /// <param name="info"></param>
    /// <param name="node"></param>
    /// <param name="obj"></param>
    /// <param name="typeInfo"></param>
    /// <param name="array"></param>
    /// <returns></returns>
    protected bool LoadSinleArray(Type subType, CustomXmlTypeConvertAttribute? typeConvert, object subObj, string nodecaption, PropertyInfo info, XmlNode node, object? obj, CustomXmlTypeAttribute? typeInfo, Type? innerType, out IList? array)
    {
        array = null;
        bool isDeelSubArray = false;
        bool isSubList = false;
        isDeelSubArray =  IsDeelLoadSubArray( subType, typeConvert ,out isSubList) ;
        if (IsXmlIgnore(info)) return isDeelSubArray;
        if (isDeelSubArray)
        {
            int index = 0;
            var type = info?.PropertyType??innerType;
            Type? t = GetElementTypeOrGenericTypeArguments( type!);
            // A list is created through the parameterless constructor of the declared type; an
            // array is sized to the number of child nodes.
            if (isSubList)
            {
                array = Activator.CreateInstance(info?.PropertyType??innerType!) as IList;
            }
            else
            {
                array = Array.CreateInstance( t, node.ChildNodes.Count); 
            }
            if (info != null && array!= null)
            {
                // The new collection is assigned before any item is read, so an element with no
                // children leaves the property holding an empty collection, not its earlier value.
                info.SetValue(obj, array);
            }
            if (array!= null && node.ChildNodes.Count > 0)
            {
                // Children are read in document order and their names are ignored; index only
                // tracks array slots.
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    var subInnerType = info?.PropertyType??innerType;
                    Type? subElementType = GetElementTypeOrGenericTypeArguments( subInnerType!);
                    bool isSubList2 = false;
                    bool isSubDeelSubArray = IsDeelLoadSubArray(subElementType, null, out isSubList2);
                    if (isSubDeelSubArray)
                    {
                        IList? subArray = null;
                         // The nested call has no info, so it builds a fresh collection without
                         // assigning any property and returns it through subArray; index was
                         // advanced while building the caption, hence slot index - 1 below.
                         isSubDeelSubArray = isSubDeelSubArray && this.LoadSinleArray(subElementType, null, null!, $"{nodecaption}{index++}_", null!, subNode, subObj, null!, subElementType, out subArray);
                        if(isSubList)
                        {
                            array!.Add( subArray);
                        }
                        else
                        {
                            array![index - 1] = subArray!;
                        }
                    }
                    bool isSubDeelClass = this.IsDeelSaveSubClass( subElementType, null);
                    if (isSubDeelClass)
                    {
                        // Each class item is made through its parameterless constructor and filled
                        // from the child's own elements by LoadSinleClass, with no owner object or
                        // property.
                        var instance =Activator.CreateInstance(subElementType!); 
                        var subPropertyInfos = CalcProperties( subElementType!);
                        isSubDeelClass = isSubDeelClass && LoadSinleClass(subElementType, null!, instance, subNode, null, null!);
                        if(isSubList)
                        {
                            array!.Add( instance);
                        }
                        else
                        {
                            array![index++] = instance;
                        }
                    }

                    if (!isSubDeelClass && !isSubDeelSubArray)
                    {
                        // Plain items are converted from their inner text by element type t,
                        // unless a CustomXmlType on the property supplies the type for every item.
                        object? o = CalcInnerText2Object(null, subNode, typeInfo, typeConvert, t);
                        if(isSubList)
                        {
                            array!.Add( o);
                        }
                        else
                        {
                            array![index++] = o;
                        }
                    }
                }

                if( info != null)
                {
                    // Assigns the same collection instance again after it has been filled.
                    info.SetValue(obj, array);
                }
            }
        }

        return isDeelSubArray;
    }
    protected bool IsDeelLoadSubArray(Type subType, CustomXmlTypeConvertAttribute? typeConvert, out bool isSubList)
    {
        isSubList = subType.IsList();
       var isDeelSubArray = subType.IsArray | isSubList && typeConvert?.ConvertClassType == null;
       return isDeelSubArray;
       
    }

    /// <summary>
    /// LoadSinleClass
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="typeConvert"></param>
    /// <param name="subObj"></param>
    /// <param name="node"></param>
    /// <param name="obj"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    protected bool LoadSinleClass(Type subType, CustomXmlTypeConvertAttribute? typeConvert, object? subObj, XmlNode node, object? obj, PropertyInfo info)
    {

        // The class test uses subType, while members are taken from info.PropertyType whenever
        // info is given.
        bool isDeelSubClass = IsDeelLoadSubClass( subType, typeConvert);
        if (IsXmlIgnore(info)) return isDeelSubClass;
        if (isDeelSubClass)
        {
            // A null nested property gets a new instance of its declared type before being filled;
            // for list items, which come without owner or property, subObj is already created by
            // the caller.
            if (subObj == null && obj != null && info != null)
            {
                subObj = Activator.CreateInstance(info.PropertyType);
                info.SetValue(obj, subObj);
            }

            var subPropertyInfos = info != null ? CalcProperties(info.PropertyType) : CalcProperties(subType);
            foreach (var subPropertyInfo in subPropertyInfos)
            {
                if (IsXmlIgnore(subPropertyInfo))
                {
                    continue;
                }
                LoopDeelLoad(subObj, subPropertyInfo, node,false);
            }
        }
        return isDeelSubClass;
    }
    protected bool IsDeelLoadSubClass(Type subType, CustomXmlTypeConvertAttribute? typeConvert)
    {
        return subType.IsCustomType() && typeConvert?.ConvertClassType == null;
    }
    #endregion Load 



    #region Tool

    /// <summary>
    /// Source value: with info null, obj itself (a list item); with obj null, the default for the
    /// property type; otherwise the property's current value.
    /// </summary>
    protected string CalcObject2InnerText(PropertyInfo info, object? obj, CustomXmlTypeConvertAttribute? typeConvert)
    {
        object? value  =  info == null ? obj :   obj==null?TypeAndPropertyInfoExtensions.CalcDefualtValue(StringConvertExtensions.ToCustomTypeEnum(info.PropertyType)): info.GetValue(obj); 
        // A converter is created by name on every call; if Assembly.CreateInstance finds no type
        // or returns something that is not a CustomXmlTypeConvert, the plain conversion below is
        // used.
        if (typeConvert != null && typeConvert.ConvertClassType != null &&
            typeConvert.ConvertClassType.Assembly.CreateInstance(typeConvert.ConvertClassType.FullName!) is CustomXmlTypeConvert obj1)
        {
            return obj1.ObjectToXmlInnerText(value);
        }
// 增加不启用转换枚举成字符串操作
    if(!_option.IsShowEnumName && value?.GetType().CalcCustomTypeEnum() == CustomTypeEnum.Enums)
    {
        // Format "d" writes the underlying number, so with IsShowEnumName false a value Female = 1
        // is saved as "1" instead of "Female".
        return  (Enum.Format( value!.GetType(), value, "d")!)?.ToString()??string.Empty;
    }
        // A null value gives an empty element.
        return value?.ToString() ?? string.Empty;
    }

  protected object? CalcInnerText2Object(PropertyInfo? info, XmlNode node, CustomXmlTypeAttribute? typeInfo, CustomXmlTypeConvertAttribute? typeConvert, Type ? elementType =null)
    {

        // Type choice: a CustomXmlType other than Null first, then elementType when given (list
        // items), then the property's own type; a result still Null is read as String.
        CustomTypeEnum xType = typeInfo != null && typeInfo.XType != CustomTypeEnum.Null  ? typeInfo.XType : 
                                elementType == null? info!.CalcCustomTypeEnum() : elementType.CalcCustomTypeEnum();
        xType = xType == CustomTypeEnum.Null ? CustomTypeEnum.String : xType;
        if (typeConvert != null && typeConvert.ConvertClassType != null
            && typeConvert.ConvertClassType.Assembly.CreateInstance(typeConvert.ConvertClassType.FullName!) is CustomXmlTypeConvert obj1)
        {
            // The converter receives the raw inner text, "" for an empty element.
            return obj1.XmlInnerTextToObject(node.InnerText, xType,info?.PropertyType??elementType!);
        }

        // Otherwise ToValue converts by the resolved type, targeting the property type or the item
        // element type.
        return node.InnerText.ToValue(xType,info?.PropertyType??elementType!);
    }


    #endregion  Tool 
}


/// <summary>
/// CustomXmlUnitOption
/// </summary>
public class XmlUnitOption
{

    /// <summary>
    ///  是否创建Xml文件.
    /// </summary>
    public bool CreateXmlIfNotExists { get; set; } = true;

    /// <summary>
    /// 是否创建XmlNode节点.
    /// </summary>
    public  bool CreteXmlNodeIfNotExists { get; set; } = false;

    /// <summary>
    /// 是否显示Enum的名称.
    /// </summary>
    public bool IsShowEnumName { get; set;} =true;

    /// <summary>
    /// Keeps every default: create the file, do not create missing elements, write enum names.
    /// </summary>
    public XmlUnitOption()
    {
    }

    public XmlUnitOption( bool  isShowEnumName)
    {
        this.IsShowEnumName =isShowEnumName;
    }

    /// <summary>
    /// CreteXmlNodeIfNotExists stays false, so Save still throws on elements missing from an
    /// existing file.
    /// </summary>
    public XmlUnitOption( bool  isShowEnumName, bool isCreateXmlIfNotExists)
    {
        this.IsShowEnumName =isShowEnumName;
        this.CreateXmlIfNotExists = isCreateXmlIfNotExists;
    }

     public XmlUnitOption( bool isShowEnumName, bool isCreateXmlIfNotExists, bool isCreteXmlNodeIfNotExists)
    {
        this.IsShowEnumName =isShowEnumName;
        this.CreateXmlIfNotExists = isCreateXmlIfNotExists;
        this.CreteXmlNodeIfNotExists = isCreteXmlNodeIfNotExists;
    }


}

/// <summary>
/// XmlUnitExtenses
/// </summary>
public static class XmlUnitExtenses
{
     /// <summary>
     /// Builds a fresh unit on each call, which reads the file in its constructor and again in
     /// Save; element creation defaults to true here, unlike XmlUnitOption, so new properties are
     /// added to an existing file. Returns obj for chaining.
     /// </summary>
     public static T XmlUnitSave<T>(this T obj, string path , bool isShowEnumName = true , bool isCreateXmlIfNotExists =true ,bool isCreteXmlNodeIfNotExists = true) where T : class, new()
    {
      var unit = new XmlUnit<T>(path, new XmlUnitOption(isShowEnumName,isCreateXmlIfNotExists,isCreteXmlNodeIfNotExists));
      unit.Save(obj);
      return obj;
    }

     /// <summary>
     /// The option only affects saving, so isShowEnumName does not change what is read; obj is
     /// returned filled in place, or untouched when the file is missing.
     /// </summary>
     public static T XmlUnitLoad<T>(this T obj, string path , bool isShowEnumName = true) where T : class, new()
    {
      var unit = new XmlUnit<T>(path, new XmlUnitOption(isShowEnumName));
      unit.Load(obj);
      return obj;
    }





}
