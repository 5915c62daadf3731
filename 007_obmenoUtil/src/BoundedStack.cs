/*
 * A stack with a bound that can drop its oldest element: PushHard trims only when Count equals the
 * bound, while the inherited Push ignores it. Each reordering method pours elements between
 * stacks, and every pour reverses their order.
 */
using System;
using System.Collections.Generic;
using System.Collections; 

namespace obmeno.Util
{
    public class BoundedStack<T>:Stack<T> 
    {
        int Bound=0;
        public BoundedStack(int bound)
        {
            Bound = bound;
        }
        public void PushHard(T item)
        {
            if (this.Count == this.Bound)
            {
                Stack<T> temp = new Stack<T>();
                // Pouring into temp puts the bottom element on top, so the Pop below removes it,
                // and pouring back restores the order. With bound 3 and [a,b,c] (c on top),
                // PushHard(d) leaves [b,c,d].
                this.MoveElements(this, temp);
                temp.Pop();
                this.MoveElements(temp,this);
            }
                this.Push(item);
        }

        public void PopToTop(T item)
        {
            Stack<T> temp = new Stack<T>();
            // Parks the elements above the topmost match in temp, so the match is then on top and
            // the parked ones return in their old order beneath it.
            this.SeparateBy(temp,item);
            T top=this.Pop();
            this.MoveElements(temp, this);
            this.Push(top); 
        }

        public BoundedStack<T> Reverse()
        {
            // Empties this stack; the result has the same bound and the old bottom element on top.
            BoundedStack<T> temp = new BoundedStack<T>(this.Bound);

            while (this.Count > 0)
            {
                temp.Push(this.Pop());
            }
            return temp;
        }

        private void MoveElements(Stack<T> stack1,Stack<T> stack2)
        {
            while (stack1.Count > 0)
            {
                stack2.Push(stack1.Pop());
            }
        }

        private void SeparateBy(Stack<T> stack2, T item)
        {
            while (!this.Peek().Equals(item))
            {
                stack2.Push(this.Pop());
            }
        }
    }
}
