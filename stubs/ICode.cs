// Stand-in for ICode, the asset-store AI state machine: a behaviour that keeps its current node and
// raises the graph's events to its listeners. The graph itself is not rebuilt; the host raises them.
using System;
using UnityEngine;

namespace ICode
{
    public class ICodeBehaviour : MonoBehaviour
    {
        public event Action<string, object> onReceiveEvent;

        public string currentNode { get; private set; }

        public void SetNode(string name)
        {
            currentNode = name;
        }

        public void SendEvent(string eventName, object parameter)
        {
            onReceiveEvent?.Invoke(eventName, parameter);
        }
    }

    public static class FsmUtility
    {
        public static ICodeBehaviour GetBehaviour(GameObject gameObject)
        {
            return gameObject.GetComponent<ICodeBehaviour>();
        }
    }
}
