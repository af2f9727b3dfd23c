/*
 * Picture formats for AddPicture; Unknown is -1, 1 is unused, and None is 0, so the default value
 * is None.
 */
using System.Linq;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

public enum PictTypeDtoEnum
{
    Unknown = -1,
    /// <summary>
    /// Used to indicate that a picture was not found.  This value is returned from
    /// GetFileFormat() if the picture data could not be understood.
    /// </summary>
    None = 0,
    EMF = 2,
    WMF = 3,
    PICT = 4,
    JPEG = 5,
    PNG = 6,
    DIB = 7,
    GIF = 8,
    TIFF = 9,
    EPS = 10,
    BMP = 11,
    WPG = 12
}
