/*
 * Holds a rectangular cell range as start and end row and column numbers, which
 * SheetSparkLinesInfo uses for both its point and data ranges.
 */
namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetCellRangeInfo
    {
        /// <summary>
        /// These zero defaults never show, since the only constructor overwrites all four fields.
        /// </summary>
        int _fromRow = 0;
        int _fromCol = 0;
        int _toRow = 0;
        int _toCol = 0;
        /// <summary>
        /// Stores the four bounds as given: nothing orders From before To or rejects negatives, so
        /// callers must pass consistent values.
        /// </summary>
        public SheetCellRangeInfo(int _fromRow, int _fromCol, int _toRow, int _toCol)
        {
            this._fromRow = _fromRow;
            this._toRow = _toRow;
            this._fromCol = _fromCol;
            this._toCol = _toCol;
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

        
        public  int FromCol
        {
            get
            {
                return _fromCol;
            }
            set
            {
                _fromCol = value;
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

        
        public  int ToCol
        {
            get
            {
                return _toCol;
            }
            set
            {
                _toCol = value;
            }
        }
    }
}
