/*
 * The AI state callbacks for entering, exiting and running a state, each given the Entity it acts
 * on.
 */
namespace State
{
    public interface AiState
    {
        void onEnter(Entity ent);
        void onExit(Entity ent);
        void onDoIt(Entity ent);
    }
}
