/*
 * Generic over the tag type T; implementers return their tags as a List.
 */
using System.Collections.Generic;

public interface ITaggable<T>
{
    List<T> GetTags();
}
