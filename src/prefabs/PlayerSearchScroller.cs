/*
 * An infinite-scroll list of search results that asks the server for the next page when the scroll
 * reaches the end. _eod stops paging after a short page, and _requestRunning stops a second
 * request while one is still pending.
 */
using System;
using drataVio.models.profiles;
using drataVio.core.actions;
using UnityEngine;

namespace prefabs {
	public class PlayerSearchScroller : InfiniteScroller<IUserProfileable> {
		private string _searchTerm;
		private bool _requestRunning;
		private bool _eod;

		public void SetData(IUserProfileable[] profiles, int chunkSize, string searchTerm) {
			_searchTerm = searchTerm;

			HandleNewData(profiles.Length, chunkSize);
			SetDataAndReset(profiles);
		}

		public void UpdateData(IUserProfileable newData) {
			if (IsEmpty()) {
				return;
			}

			// Replaces the entry that has the same userID and sets the data again; nothing happens
			// when no entry matches.
			int index = Array.FindIndex(data, x => x.userID == newData.userID);
			if (index >= 0) {
				data[index] = newData;
				this.SetData(data);
			}
		}

		private void HandleNewData(int dataLength, int chunkSize) {
			// Example: with a chunk size of 20, receiving 20 results means more may exist, while
			// receiving 7 ends the paging.
			_eod = (dataLength < chunkSize);
			_requestRunning = false;
		}

		protected override void OnEod() {
			if (_eod || _requestRunning) {
				return;
			}

			_requestRunning = true;

			// The offset is the number of results loaded so far.
			new SearchUsers(new ActionButton(), _searchTerm, data.Length).Run(
				result => {
					HandleNewData(result.users.Length, result.chunkSize);

					if (result.users.Length > 0) {
						AddData(result.users);
					}
				},
				error => {
					// An error only clears the running flag, so the next OnEod tries again.
					_requestRunning = false;
				}
			);
		}
	}
}
