/*
 * Declares a disposable sink that receives each Line asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace DraroNex
{
    public interface IOutput : IDisposable
    {
        Task OutputAsync(Line line);
    }
}
