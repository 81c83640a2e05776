/*
 * Renders one row of a group's list for either a member or a pending applicant. Both public Init
 * overloads funnel into a private Init that sets name, rank, icon, status and the action button.
 * Member rows pass status 0 (online) or 1 (offline) and a callback that forwards to an optional
 * editor delegate. Applicant rows pass status 2 and a callback that opens a dialog. The stored
 * profile backs ShowProfile.
 */
using UnityEngine;
using drataVio.models;
using UnityEngine.UI;
using drataVio.core.actions;
using UnityEngine.Events;
using drataVio.models.profiles;
using scene.audio;

namespace prefabs.group
{
	public class GroupMember : MonoBehaviour {
		public Image rankIcon;
		public Logo userIcon;
		public Image memberStatus;
		public Text memberName;
		public Text memberRank;
		public Button memberAction;
		public Image memberActionIcon;
		public Sprite editIcon;
		public Sprite viewIcon;

        IUserProfile _model;

		public delegate void ShowMemberEditorDelegate(Group.Member member);
		
		public void Init(IGroupProfileable group, Group.Member member, ShowMemberEditorDelegate showMemberEditorDelegate = null)
		{
			_model = member;
		    // This callback is never null, even without a delegate, so for members the button's
		    // visibility depends only on whether the viewer is in the same group.
		    UnityAction actionCallback = () =>
		    {
		        if (showMemberEditorDelegate != null)
		        {
		            showMemberEditorDelegate(member);
		        }
		    };
		    string rankText = Models.i18n.Get(string.Format("group.rank.{0}", member.groupRank));
		    Init(group, _model, rankText, member.online ? 0 : 1, actionCallback);
		}
		
		public void Init(Group group, Group.Applicant applicant)
		{
		    _model = applicant;
		    UnityAction actionCallback;
		    // 20 is the member limit here. Below it, an applicant can be accepted or rejected,
		    // unless the group is in a war, in which case the action only shows an explanation. At
		    // the limit the dialog offers rejection only.
		    if (group.numMembers < 20)
		    {
		        if (group.groupWar != null)
		        {
                    actionCallback = () =>
                    {
                        string message = Models.i18n.Get("group.application.error.groupWar", "name", _model.name);
                        Dialog.Ok(Models.i18n.Get("group.application.title", "name", _model.name), message);
                    };
		        }
		        else
		        {
		            actionCallback = () =>
		                Dialog.Show(Models.i18n.Get("group.application.title", "name", _model.name),
		                    applicant.message,
		                    Models.i18n.Get("group.applicant.accept"),
		                    () => new AddMember(new ActionButton(memberAction), _model.userID).Run(),
                            Models.i18n.Get("group.applicant.reject"),
		                    () => new RejectApplication(new ActionButton(memberAction), _model.userID).Run());
		        }
            }
            else
            {
                actionCallback = () =>
                    Dialog.Show(Models.i18n.Get("group.application.title", "name", _model.name),
                        applicant.message,
                        Models.i18n.Get("group.applicant.reject"),
                        () => new RejectApplication(new ActionButton(memberAction), _model.userID).Run());
            }

			string rankText = Models.i18n.Get("group.applicant");
			Init(group, _model, rankText, 2, actionCallback);
		}
		
		/// <summary>
		/// status indexes groupMemberStatusIcons; 0 and 1 mark member rows and higher values mark
		/// applicant rows.
		/// </summary>
		private void Init(IGroupProfileable group, IUserProfile model, string rankText, int status, UnityAction actionCallback)
		{
		    memberName.text = model.name;
			memberRank.text = rankText;
			rankIcon.sprite = Models.con.GetRankSprite(model.rank);
			
			userIcon.SetData(model, true);

		    bool isMyGroup = GroupHelpers.IsMyGroup(group);
		    if (isMyGroup)
			{
				memberStatus.gameObject.SetActive(true);
				memberStatus.sprite = Models.con.groupMemberStatusIcons[status];
			}
			else
			{
				memberStatus.gameObject.SetActive(false);
			}
			
			// Rights are read from Models.group, the user's own group, so they apply only when the
			// shown group is that group.
			bool isGroupEditor = isMyGroup && Models.group.HasUserRight(Group.Rights.EDIT_MEMBER);

			// For members the button is shown to anyone in the same group, with the edit icon on
			// the user's own row or for editors and the view icon otherwise; applicant rows show
			// it to editors only.
			if (status <= 1)
			{
				memberAction.gameObject.SetActive(isMyGroup && actionCallback != null);    
				memberActionIcon.sprite = UserHelpers.IsMyUser(model) || isGroupEditor ? editIcon : viewIcon;
			}
			else
			{
				memberAction.gameObject.SetActive(isGroupEditor && actionCallback != null);
				memberActionIcon.sprite = editIcon;
			}
			
			Button actionButton = memberAction.GetComponent<Button>();
			// Pooled rows are initialized again with new data, so old listeners are cleared first
			// to stop callbacks from piling up.
			actionButton.onClick.RemoveAllListeners();
			
			if (actionCallback != null)
			{
				actionButton.onClick.AddListener(() =>
				{
				    Sound.BUTTON.Play();
				    actionCallback();
				});
			}
		}
		
		public void ShowProfile()
		{
			UserHelpers.DisplayProfile(_model);
		}
	}
}
