// 状態表示(Status*)のファイルが using で名前だけを参照する名前空間。中の型は使われていない。
namespace SerializableClass {}
