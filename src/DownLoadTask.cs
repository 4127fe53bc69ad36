/*
 * Declares two callback delegates: one receives a loaded Unity object of type T, the other a map
 * from 64-bit keys to strings.
 */
using System;
using System.IO.Compression;

public delegate void LoadAssetFinish<T>(T obj) where T : UnityEngine.Object;
public delegate void LoadHeadUrlFinish(System.Collections.Generic.Dictionary<UInt64, string> obj);
