// Stand-in for the display library "pumpkin": namespaces that the game's files name in a using
// directive but take nothing from, and the types named only by a using alias.
namespace pumpkin.tween {}
namespace pumpkin.ui {}
namespace pumpkin.ui.tween {}
namespace pumpkin.ui.text {}
namespace pumpkin.ui.tooltips {}
namespace pumpkin.ui.layout {}
namespace pumpkin.ui.layout.util {}
namespace pumpkin.ui.interfaces {}
namespace pumpkin.utils {}
namespace pumpkin.xml {}
namespace pumpkin.net {}
namespace pumpkin.display2 {}
namespace pumpkin.data {}
namespace pumpkin.animation {}
namespace pumpkin.media {}
namespace pumpkin.usr {}
namespace pumpkin.math {}
namespace pumpkin.manager {}
namespace pumpkin.m3ds {}
namespace pumpkin.filters {}
namespace pumpkin.events.monoimpl {}

namespace pumpkin.display
{
	public static class DisplayObjectUtil {}
	public static class Fx {}
}
