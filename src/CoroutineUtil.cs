/*
 * Starts coroutines from static code on the most recently awakened instance; with none,
 * ExecCoroutine returns null without starting anything.
 */
using UnityEngine;
using System.Collections;

public class CoroutineUtil : MonoBehaviour
{
    public static Coroutine ExecCoroutine(IEnumerator handle)
    {
        if (instance)
        {
            return instance.StartCoroutine(handle);
        }
        return null;
    }

    static CoroutineUtil instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
}
