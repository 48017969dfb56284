/*
 * Lets other code run coroutines on this component through the static Instance, which Initialize
 * sets.
 */
using UnityEngine;
using System.Collections;

public class CoroutineExecuter : MonoBehaviour, IInitialiazable
{
	public CoroutineExecuter(){

	}

	public static CoroutineExecuter Instance { get; private set; }

    void IInitialiazable.Initialize() {
        Instance = this;
    }

	public void Execute(IEnumerator coroutine){
		StartCoroutine(coroutine);
	}
}
