/*
 * Declares an asynchronous script that produces a TReturn from regex match results.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DraroNex
{
    public interface IScript<TReturn>
    {
        /// <summary>
        /// Passing the IInput lets a script reach members such as SendCommandAsync.
        /// </summary>
        Task<TReturn> Run(MatchCollection matches, Match firstMatch, string value, IInput input);
    }
}
