/*
 * A view that can be cleared asynchronously.
 */
using System.Threading.Tasks;

namespace CalbeVio.Interfaces
{
    public interface IView
    {
        Task Clear();
    }
}
