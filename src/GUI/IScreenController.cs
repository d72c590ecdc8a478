/*
 * Contract for screen controllers that are set up against a Frontend and later torn down.
 */
namespace Game.GUI
{
    interface IScreenController
    {
        void Initialize(Frontend frontend);
        void Deinitialize();
    }
}
