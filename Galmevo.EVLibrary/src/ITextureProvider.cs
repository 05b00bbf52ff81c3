/*
 * Declares a source of integer texture handles by index, plus release of GL resources.
 */
namespace Galmevo.EVLibrary
{

    public interface ITextureProvider
    {
        int GetTexture(int i);

        void FreeGlResources();
    }
}
