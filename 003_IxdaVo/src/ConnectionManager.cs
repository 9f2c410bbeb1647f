namespace IxdaVo
{
	/// <summary>
	/// The app's connection to the Director: it creates the DirectorProxy for the Director's base URL.
	/// </summary>
	public class ConnectionManager
	{
		private DirectorProxy _proxy;

		public ConnectionManager(string baseUrl)
		{
			_proxy = new DirectorProxy(baseUrl);
		}
	}
}
