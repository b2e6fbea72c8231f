/*
 * Asynchronously supplies the tags as TagDto entries.
 */
namespace Service
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Model;

    public interface ITagService
    {
        Task<IEnumerable<TagDto>> GetTags();
    }
}
