/// <summary>
/// Callbacks HeadphoneConnection relays to each registered observer, in registration order.
/// </summary>
public interface IHeadphoneConnectionObserver
{
	void EventReceived(int cmd);

	void AudioRouteChanged(string msg);

	void VolumeChanged(string volume);
}
