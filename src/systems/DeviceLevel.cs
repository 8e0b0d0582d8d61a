// 设备状态：get 已拥有
public enum DeviceLevel
{
	none,
	get
}
