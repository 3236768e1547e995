/*
 * Shows all four gold groups and plays the bonus animation from F_PlayBonus; PlayEnd hides the
 * four groups again, so they stay visible until it runs.
 */
using UnityEngine;

public class BonusAnim_pre : MonoBehaviour
{
	public Animation BonusAnim;
	public GameObject GoldGroup1;
	public GameObject GoldGroup2;
	public GameObject GoldGroup3;
	public GameObject GoldGroup4;

	//播放预览动画
	public void F_PlayBonus(int groupBonus)
	{
		GoldGroup1.SetActive(true);
		GoldGroup2.SetActive(true);
		GoldGroup3.SetActive(true);
		GoldGroup4.SetActive(true);
		BonusAnim.Play();
	}
	//loop短刺激动画完成
	void PlayEnd()
	{
		GoldGroup1.SetActive(false);
		GoldGroup2.SetActive(false);
		GoldGroup3.SetActive(false);
		GoldGroup4.SetActive(false);
	}
}
