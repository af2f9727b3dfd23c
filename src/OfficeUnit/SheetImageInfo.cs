/*
 * Describes one picture to place on a sheet: the image, a name, its size, the row and column where
 * it starts, and an NPOI anchor type that governs how it behaves when cells move or resize. The
 * two constructors differ in whether the size is passed in or read from the image.
 */
using NPOI.SS.UserModel;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetImageInfo
    {
        /// <summary>
        /// Holds a reference to the image passed in; nothing in this class copies or disposes it.
        /// </summary>
        System.Drawing.Image _imageContent;
        string _imageName = string.Empty;
        int _width = 0;
        int _height = 0;
        int _formRow = 0;  //开始 0 
        int _formColumn = 0;
        /// <summary>
        /// Neither constructor sets the anchor, so each instance starts as DontMoveAndResize until
        /// ImageAnchorType is changed.
        /// </summary>
        AnchorType _imageAnchorType = AnchorType.DontMoveAndResize;
        /// <summary>
        /// 插入指定图片在表格的某个位置
        /// </summary>
        public SheetImageInfo(System.Drawing.Image _imageContent, string _imageName, int _width, int _height, int _formRow, int _formColumn)
        {
            this._imageContent = _imageContent;
            this._imageName = _imageName;
            this._width = _width;
            this._height = _height;
            this._formRow = _formRow;
            this._formColumn = _formColumn;          
        }
        /// <summary>
        /// Size comes from the image itself, so a 120 by 40 image gives Width 120 and Height 40; a
        /// null image gives 0 for both instead of throwing.
        /// </summary>
        public SheetImageInfo(System.Drawing.Image _imageContent, int _formRow, int _formColumn,string imageName="")
        {
            this._imageContent = _imageContent;
            this._imageName = imageName;
            this._width = this.ImageContent?.Width??0;
            this._height = this.ImageContent?.Height ?? 0;
            this._formRow = _formRow;
            this._formColumn = _formColumn;
        }

        
        public  System.Drawing.Image ImageContent
        {
            get
            {
                return _imageContent;
            }
            set
            {
                _imageContent = value;
            }
        }

        
        public  string ImageName
        {
            get
            {
                return _imageName;
            }
            set
            {
                _imageName = value;
            }
        }

        
        public  int Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        
        public  int Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        
        public  int FormRow
        {
            get
            {
                return _formRow;
            }
            set
            {
                _formRow = value;
            }
        }

        
        public  int FormColumn
        {
            get
            {
                return _formColumn;
            }
            set
            {
                _formColumn = value;
            }
        }
        public AnchorType ImageAnchorType { get => _imageAnchorType; set => _imageAnchorType = value; }
    }
}
