// Imported by EndGame9_1; nothing in it is used.
namespace Anime {
}
