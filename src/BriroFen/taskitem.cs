using UnityEngine;

namespace BriroFen
{
	// A row of the task list: the task's name, a mark once done; a click shows the task in the detail panel.
	public class taskitem : MonoBehaviour
	{
		private TaskInfor.TaskData task;
		private GameObject detail;

		public void SetTask(GameObject detailPanel, TaskInfor.TaskData td)
		{
			task = td;
			detail = detailPanel;
			GameUtility.FindDeepChild<UILabel>(gameObject, "Name").text = td.TaskName;
			GameUtility.FindDeepChild(gameObject, "Complete").gameObject.SetActive(td.TaskComplete);
			UIEventListener.Get(gameObject).onClick = a => ShowDetail();
		}

		private void ShowDetail()
		{
			GameUtility.FindDeepChild<UILabel>(detail, "TaskName").text = task.TaskName;
			GameUtility.FindDeepChild<UILabel>(detail, "TaskDetail").text = task.TaskShow;
			GameUtility.FindDeepChild<UILabel>(detail, "TaskReward").text = string.Join(" ", task.TaskReward.ToArray());
			TweenAlpha tw = GameUtility.FindDeepChild<TweenAlpha>(detail, "TaskReward");
			tw.ResetToBeginning();
			tw.PlayForward();
		}
	}
}
