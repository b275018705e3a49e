/*
 * Queues outgoing bytes in a 1024-byte ring buffer that a background thread drains into a
 * SerialPort, so Write blocks only when the buffer is full. Open starts the port, the heartbeat
 * timer and the sender thread. The timer probes the port every 250 ms and raises SerialPortDropped
 * when it fails. CloseHelper stops the thread, then closes the port on another thread and calls
 * back. The two ring indexes are shared without locks: only Write advances the input index, and
 * only the sender thread advances the output index.
 */
using System;
using System.Threading;
using System.IO.Ports;

namespace MiscLib {
    public class SerialPortHelper {
        const int RINGBUFFERSENDSIZE = 1024;
        public event EventHandler SerialPortDropped;
        byte[] ringBufferSend;
        /// <summary>
        /// Input equal to output means empty, and one slot is always left free, so a full buffer
        /// holds 1023 bytes.
        /// </summary>
        int ringBufferSendInputIndex = 0;			// next free char position, = out index if empty
        int ringBufferSendOutputIndex = 0;			// next character to send
        Thread threadSendCommBytes = null;
        bool runSendCommBytes = false;
        bool isRunning = false;
        System.Timers.Timer tmrHeartbeat;
        public delegate void Delegate_SerialPortHelperClose_Callback();
        Delegate_SerialPortHelperClose_Callback SerialPortHelperCloseCallback;
        SerialPort spCommPort;

        public SerialPortHelper(SerialPort spCommPort) {
            this.spCommPort = spCommPort;
            this.ringBufferSend = new byte[RINGBUFFERSENDSIZE];
            tmrHeartbeat = new System.Timers.Timer(250); // 4 times per second
            tmrHeartbeat.Enabled = false;
            tmrHeartbeat.Elapsed += new System.Timers.ElapsedEventHandler(tmrHeartbeat_Elapsed);
            tmrHeartbeat.AutoReset = true;
        }

        public bool Open() {
            spCommPort.Open();
            tmrHeartbeat.Enabled = true;
            // Start send thread and loop until it gets started
            if(!this.IsRunning()) {
                threadSendCommBytes = new Thread(SendCommBytes);
                runSendCommBytes = true;
                threadSendCommBytes.Start();
                // Busy-waits until the thread is alive; false means a new thread was started here,
                // true that one was already running.
                while(!threadSendCommBytes.IsAlive) {
                }
                return false;
            } else {
                return true;
            }
        }

        void tmrHeartbeat_Elapsed(object source, System.Timers.ElapsedEventArgs e) {
            bool portFailed = false;
            try {
                // The value is unused; reading it is only a probe, and an exception from it counts
                // as a dropped port.
                int dummy = spCommPort.BytesToRead;
            } catch {
                portFailed = true;
            }
            if(portFailed || !spCommPort.IsOpen) {
                // With no subscriber nothing happens, and the timer keeps probing on every tick.
                if(SerialPortDropped != null) {
                    tmrHeartbeat.Enabled = false;
                    if(spCommPort.IsOpen) {
                        spCommPort.Close();
                    }
                    SerialPortDropped(new object(), new EventArgs());
                }
            }
        }

        public bool CloseHelper(Delegate_SerialPortHelperClose_Callback Callback) {
            tmrHeartbeat.Enabled = false;
            SerialPortHelperCloseCallback = Callback;
            runSendCommBytes = false;
            // Spins until the sender thread has left its loop, which can take up to one 10 ms
            // sleep plus any serial write in progress.
            while(this.IsRunning()) {
            }
            bool isOpen = spCommPort.IsOpen;
            if(isOpen) {
                // The close runs on its own thread and calls the callback there; when the port was
                // already closed, no thread starts and the callback is never called.
                Thread CloseInThread = new Thread(CloseSerialPort);
                CloseInThread.Start();
            }
            return isOpen;
        }

        void CloseSerialPort() {
            try {
                if(spCommPort.IsOpen) {
                    spCommPort.Close();
                }
            } catch {
            }
            SerialPortHelperCloseCallback();
        }

        /// <summary>
        /// Check whether SendCommBytes is running or not
        /// </summary>
        /// <returns>true if running</returns>
        public bool IsRunning() {
            return threadSendCommBytes != null && threadSendCommBytes.IsAlive && isRunning;
        }

        /// <summary>
        /// Writes buffer bytes to the comm port, blocking if space is not available in the ring buffer
        /// </summary>
        public void Write(byte[] buffer, int offset, int count) {
            // Returns early, dropping the rest of buffer, once the sender thread has been told to
            // stop.
            while(runSendCommBytes && count > 0) {
                int newInputIndex = NextRingIndex(ringBufferSendInputIndex, RINGBUFFERSENDSIZE);
                while(newInputIndex == ringBufferSendOutputIndex) {
                    // ring buffer is full; once the send thread has stopped, nothing drains it
                    if(!runSendCommBytes) { return; }
                    System.Threading.Thread.Sleep(10);
                }
                ringBufferSend[ringBufferSendInputIndex] = buffer[offset++];
                ringBufferSendInputIndex = newInputIndex;
                count--;
            }
        }

        public void Write(string str) {
            char[] c = str.ToCharArray();
            byte[] b = new byte[c.Length];
            for(int ix=0; ix<c.Length; ix++) {
                // Each char is cut to its low 8 bits, so characters above 255 are not sent intact.
                b[ix] = (byte)c[ix];
            }
            this.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Returns the number of bytes available in the output buffer
        /// </summary>
        public int WriteBytesFree() {
            // Capacity minus bytes queued minus the reserved slot; input 10 and output 5 give 1024
            // − 5 − 1 = 1018.
            return RINGBUFFERSENDSIZE - this.RingIndexDifference(ringBufferSendInputIndex, ringBufferSendOutputIndex, RINGBUFFERSENDSIZE) - 1;
        }

        public void StopSendCommBytes() {
            runSendCommBytes = false;
        }

        /// <summary>
        /// Thread that sends characters from the output queue, as they become available
        /// </summary>
        private void SendCommBytes() {
            isRunning = true;
            while(runSendCommBytes) {
                while(runSendCommBytes && ringBufferSendInputIndex != ringBufferSendOutputIndex) {
                    int remaining;
                    // Sends only the contiguous run up to the input index or the array end, capped
                    // at 256 bytes. With output 1000 and input 20 it sends 24 bytes, wraps the
                    // output to 0, then sends 20.
                    if(ringBufferSendInputIndex > ringBufferSendOutputIndex) {
                        remaining = (ringBufferSendInputIndex - ringBufferSendOutputIndex);
                    } else {
                        remaining = (RINGBUFFERSENDSIZE - ringBufferSendOutputIndex);
                    }
                    remaining = Math.Min(remaining, 256);
                    try {
                        spCommPort.Write(ringBufferSend, ringBufferSendOutputIndex, remaining);
                        ringBufferSendOutputIndex += remaining;
                        if(ringBufferSendOutputIndex >= RINGBUFFERSENDSIZE) {
                            ringBufferSendOutputIndex -= RINGBUFFERSENDSIZE;
                        }
                    } catch(Exception e) when(e is System.IO.IOException || e is InvalidOperationException || e is TimeoutException) {
                        runSendCommBytes = false;
                    }
                }
                System.Threading.Thread.Sleep(10);
            }
            isRunning = false;
        }

        int NextRingIndex(int currentIndex, int size) {
            // Wraps to 0 at size, so with size 1024, index 1023 is followed by 0.
            int next = currentIndex + 1;
            if(next >= size) {
                next = 0;
            }
            return next;
        }

        int RingIndexDifference(int index1, int index2, int size) {
            int diff = index1 - index2;
            if(diff < 0) {
                return (diff + size);
            } else {
                return diff;
            }
        }
    }
}
