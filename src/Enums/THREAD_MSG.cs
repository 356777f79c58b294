/*
 * Each message kind is a distinct bit, from 0x01 to 0x20.
 */
namespace Enums
{
	public enum THREAD_MSG
	{
		MSG_STATE_CHANGE = 0x01,
		MSG_READ = 0x02,
		MSG_WRITE = 0x04,
		MSG_DEVICE_NAME = 0x08,
		MSG_SHOW_MSG = 0x10,
		MSG_GARLATOR = 0x20,
	}
}
