/*
 * A two-way choice in which And is 0 and therefore the default.
 */
namespace SolreTor.PublicCommons.DynamicSearch;

public enum AndOrTypeEnum
{
    And=0,
    Or=1
}
