// Stand-in for CnControls: the scripts only name its namespace.
namespace CnControls { }
