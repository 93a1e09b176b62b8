/*
 * Walks a Servers collection by index and fetches each element through the collection's virtual
 * indexer. With a plain Servers, each Current access reads the ini again; with an XmlServers it
 * returns the stored objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace M10
{
    public class ServerEnumerator : IEnumerator<Server>
    {
        Servers _svrs;
        int _idx = -1;
        public ServerEnumerator(Servers svrs)
        {
            _svrs = svrs;
        }
        //イテレータインタフェース関連
        public bool MoveNext()
        {
            bool result = true;
            if (_idx == _svrs.Count)
            {
                throw new InvalidOperationException();
            }
            _idx++;
            if (_idx == _svrs.Count)
            {
                result = false;
            }
            return result;
        }
        public void Reset()
        {
            _idx = -1;
        }
        //Reset()が呼ばれるまで現在位置は変わらない
        Server IEnumerator<Server>.Current
        {
            get
            {
                if (_idx < 0 || _idx >= _svrs.Count)
                {
                    throw new IndexOutOfRangeException();
                }
                return _svrs[_idx];
            }
        }
        // IEnumerator.Current プロパティは object を返すバージョンも
        // 実装する
        object IEnumerator.Current
        {
            get
            {
                if (_idx < 0 || _idx >= _svrs.Count)
                {
                    throw new IndexOutOfRangeException();
                }
                return _svrs[_idx];
            }
        }

        // IDisposable.Dispose インタフェースメソッドは未使用だが
        // IEnumerator(<T>)には取り決め上定義する
        void IDisposable.Dispose()
        {
        }
    }
}
