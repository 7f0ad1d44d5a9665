/*
 * Declares the single start step that an assembly loader implements.
 */
namespace Selrifen.Core
{
    public interface ILoader
    {
        void Start();
    }
}
