/*
 * Pages through images by sliding container horizontally: clicks move currentIndex within 0 to
 * images.Length-1, and each refresh hides the arrow at an end and tweens the container over 0.3
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class MainUIPicShow : MonoBehaviour {

    public GameObject[] images;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public Transform container;
    public int currentIndex;
    public float moveStep = 1000;

    private void Awake()
    {
        currentIndex = 0;
        RefreshList();
    }

    public void OnNextClick()
    {
        currentIndex++;
        if (currentIndex >= images.Length - 1)
            currentIndex = images.Length - 1;
        RefreshList();
    }

    public void OnLastClick()
    {
        currentIndex--;
        if (currentIndex < 0)
            currentIndex = 0;
        RefreshList();
    }

    private void RefreshList()
    {
        leftBtn.SetActive(currentIndex != 0);
        rightBtn.SetActive(currentIndex < images.Length - 1);

        // With moveStep 1000, index 2 slides the container to local x -2000.
        container.DOLocalMoveX(-currentIndex*moveStep, 0.3f);
    }
}
