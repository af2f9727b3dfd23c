/*
 * Holds one grouped band of sheet rows: its first and last row, the text shown for the group, and
 * whether the group row's later cells are merged.
 */
namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetGroupInfo
    {
        /// <summary>
        /// These field defaults never show, since the one constructor sets all four fields.
        /// </summary>
        string _groupText = string.Empty;
        bool _isMergeGroupRow = true;
        int _fromRow = 0;
        int _toRow = 0 ;
        /// <summary>
        /// 设置分组
        /// </summary>
        /// <param name="_isMergeGroupRow">如果分组内容较长，是否合并分组所在的行后面单元格到1列指定分组所在行就是为了做好规划，那么就应该分列</param>
        public SheetGroupInfo(int _fromRow, int _toRow, string _groupText = "", bool _isMergeGroupRow = true)
        {
            // Values are stored without checks; empty group text and a true merge flag apply when
            // the last two arguments are omitted.
            this._fromRow = _fromRow;
            this._toRow = _toRow;
            this._groupText = _groupText;
            this._isMergeGroupRow = _isMergeGroupRow;
        }

        
        public  string GroupText
        {
            get
            {
                return _groupText;
            }
            set
            {
                _groupText = value;
            }
        }

        
        public  bool IsMergeGroupRow
        {
            get
            {
                return _isMergeGroupRow;
            }
            set
            {
                _isMergeGroupRow = value;
            }
        }

        
        public  int FromRow
        {
            get
            {
                return _fromRow;
            }
            set
            {
                _fromRow = value;
            }
        }

        
        public  int ToRow
        {
            get
            {
                return _toRow;
            }
            set
            {
                _toRow = value;
            }
        }
    }
}
