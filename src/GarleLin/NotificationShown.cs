namespace GarleLin {
	/// <summary>
	/// Whether a notification is on screen now; shared by everything that shows or checks one.
	/// </summary>
	public static class NotificationShown {
		public static bool isShown;
	}
}
