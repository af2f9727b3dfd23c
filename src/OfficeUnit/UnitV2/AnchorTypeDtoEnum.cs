/*
 * Anchor modes for AddPicture, using values 0, 2 and 3 with 1 unused.
 */
namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

public enum AnchorTypeDtoEnum
{
    MoveAndResize = 0,
    MoveDontResize = 2,
    DontMoveAndResize = 3
}
