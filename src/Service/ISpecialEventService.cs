/*
 * Asynchronously supplies the special events as SpecialEventDto entries.
 */
namespace Service
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Model;

    public interface ISpecialEventService
    {
        Task<IEnumerable<SpecialEventDto>> GetEvents();
    }
}
