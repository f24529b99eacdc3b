/*
 * An ad the loading screen waits on: it raises close or fail when done.
 */
using System;

public interface IShowAd
{
    event Action OnFailCallBack;
    event Action OnCloseCallBack;
    void Show();
    void Preload();
    void ClearFailCallBack();
    void ClearCloseCallBack();
    void InvokeClose();
}
