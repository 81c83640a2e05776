/*
 * Receives navigation changes, each passed as a NavigationEvent.
 */
namespace prefabs {
	public interface INavigationChangeListener {
		void OnNavigationChange(NavigationEvent evt);		
	}
}
