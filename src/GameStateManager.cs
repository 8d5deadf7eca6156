using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// The game's states, reached by their type.
    /// </summary>
    public class GameStateManager
    {
        private List<object> m_states = new List<object>();

        public void AddState(object state)
        {
            m_states.Add(state);
        }

        public T GetState<T>() where T : class
        {
            return m_states.Find(state => state is T) as T;
        }
    }
}
