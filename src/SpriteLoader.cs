// Imported by the intro and loading scripts; nothing in it is used.
namespace SpriteLoader {
}
