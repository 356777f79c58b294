/*
 * Manages one Bluetooth serial link to a remote device, over either a classic RFCOMM socket or a
 * BLE GATT connection, with the mode chosen on each Connect call. Connect starts a ConnectThread
 * that opens the link: for classic it tries a secure socket and then an insecure one, and for BLE
 * it calls ConnectGatt and waits for GattCallback to find the data characteristics. It then hands
 * over to Connected, which builds a ConnectedThread, and the owner calls that thread's Write, Read
 * and ClearRead through the outer methods of the same names. State changes go to the owner's
 * Handler as message 1 with the state in arg1, and each finished Read posts message 2. Most BLE
 * state is static and so shared by every instance and by the callback: the GATT object, the
 * readiness and bonding flags, the received-chunk buffer and the write queues.
 */
using Android.Bluetooth;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using IXBENEX;
using WelleMex;
using System.Threading;
using UUID = Java.Util.UUID;

namespace Threads
{
    /// <summary>
    /// Holds at most one connecting thread and one connected thread in instance fields that
    /// Connect, Connected, Stop and Dispose replace or clear under the instance monitor; the static
    /// fields below are shared across all instances and the GATT callback.
    /// </summary>
    internal class AndroidThreads
    {
        // Штука много используемая
        private static Android.Content.Context content;

        #region // Инициализация

        /// <summary>
        /// Log tag for the connection and thread messages; the GATT callback logs under its own
        /// tags.
        /// </summary>
        private const string TAG = "MY_MESSAGE";

        // Member fields
        private BluetoothAdapter adapter;
        /// <summary>
        /// Receives message 1 from SetState, with the new state in arg1 and -1 in arg2, and message
        /// 2 after every completed Read.
        /// </summary>
        private Android.OS.Handler handler;
        /// <summary>
        /// Thread currently opening a link; ConnectThread.Run clears it under the instance lock
        /// just before handing over, and returns quietly if it finds another thread stored here.
        /// </summary>
        private ConnectThread connectThread;
        /// <summary>
        /// Link in use after a successful connect; the outer Write, Read and ClearRead take a
        /// snapshot of it under the lock and call it outside the lock.
        /// </summary>
        private ConnectedThread connectedThread;
        /// <summary>
        /// Holds one of STATE_NONE, STATE_CONNECTING or STATE_CONNECTED; SetState changes it and
        /// posts message 1 to the handler.
        /// </summary>
        private int state;
        // !!! Число попыток
        private const int MAX_MISTAKES = 3; // Число максимальных ошибок на одну операцию ожидания

        // Тип соединения BLE or classic
        static UUID MY_UUID_SECURE = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        /// <summary>
        /// Service record identifier passed to the fallback insecure RFCOMM socket in
        /// ConnectThread.Run.
        /// </summary>
        static UUID MY_UUID_INSECURE = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        /// <summary>
        /// Set by every Connect call and read by ConnectThread and ConnectedThread to choose
        /// between the socket branch and the GATT branch; it is static, so all instances see the
        /// value from the most recent Connect.
        /// </summary>
        static bool is_ble = false;

        /// <summary>
        /// Starts as an empty list created in the constructor.
        /// </summary>
        public IList<ICharacteristic> Characteristics { get; set; }

        // BLE AREA

        static BluetoothGatt bluetoothGatt;

        // Состояние соединения или его отсутствия
        public const int STATE_NONE = 0;       // we're doing nothing
        /// <summary>
        /// These values travel to the handler as arg1 of message 1.
        /// </summary>
        public const int STATE_CONNECTING = 1; // now initiating an outgoing connection
        public const int STATE_CONNECTED = 2;  // now connected to a remote device

        /// <summary>
        /// Set by OnServicesDiscovered once the data characteristics are found and bonding has
        /// settled; ConnectThread polls it to decide success, ConnectedThread.Write drops data
        /// while it is false, and a disconnect clears it.
        /// </summary>
        static bool ble_services_ready = false;
        /// <summary>
        /// True while OnServicesDiscovered waits out a Bonding state; while it is set,
        /// ConnectThread keeps restarting its 5-second wait.
        /// </summary>
        static bool is_bonding_now = false;
        /// <summary>
        /// Raised when bonding was observed during discovery; ConnectThread then runs a second
        /// discovery, and OnServicesDiscovered requires the Bonded state before it reports
        /// readiness.
        /// </summary>
        static bool discover_services = false;
        /// <summary>
        /// When set, the next SetState call changes the state without posting message 1, then
        /// clears the flag.
        /// </summary>
        static bool reset_status = false;
        /// <summary>
        /// Starts true and becomes false after the first Read that collects its full size; a
        /// classic read timeout or end of stream calls ConnectionLost only while it is false.
        /// </summary>
        static bool check_state = true;

        // Событие получения данных
        public static bool data_ready = false;

        // Очередь байт для обработки
        public static List<byte[]> tx_buffer = new List<byte[]>();

        /// <summary>
        /// Identifiers of the transparent service and its two data characteristics, matched in
        /// OnServicesDiscovered; the TX one is subscribed for notifications and the RX one receives
        /// outgoing writes.
        /// </summary>
        static UUID UUID_TRANSPARENT_TX_PRIVATE_CHAR = UUID.FromString("49535343-1e4d-4bd9-ba61-23c647249616");
        static UUID UUID_TRANSPARENT_RX_PRIVATE_CHAR = UUID.FromString("49535343-8841-43f4-a8d4-ecbe34729bb3");
        static UUID UUID_TANSPARENT_PRIVATE_SERVICE = UUID.FromString("49535343-FE7D-4AE5-8FA9-9FAFD205E455");

        /// <summary>
        /// When discovered, it is preferred over the transparent RX characteristic for outgoing
        /// writes, and it is also subscribed for notifications.
        /// </summary>
        static BluetoothGattCharacteristic mldpDataCharacteristic;

        /// <summary>
        /// Both are reset to null at the start of each discovery; the transparent service counts as
        /// usable only if both are found.
        /// </summary>
        static BluetoothGattCharacteristic transparentTxDataCharacteristic;
        static BluetoothGattCharacteristic transparentRxDataCharacteristic;

        /// <summary>
        /// Descriptor that receives the enable-notification value for each subscribed
        /// characteristic.
        /// </summary>
        static UUID UUID_CHAR_NOTIFICATION_DESCRIPTOR = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");
        /// <summary>
        /// Identifiers of the alternative private service and its single data characteristic, which
        /// carries data in both directions.
        /// </summary>
        static UUID UUID_MLDP_PRIVATE_SERVICE = UUID.FromString("00035b03-58e6-07dd-021a-08123a000300");
        static UUID UUID_MLDP_DATA_PRIVATE_CHAR = UUID.FromString("00035b03-58e6-07dd-021a-08123a000301");

        /// <summary>
        /// Pending descriptor writes; only the head is in flight, and OnDescriptorWrite removes it
        /// and starts the next, because the Android GATT client handles one operation at a time.
        /// </summary>
        private static LinkedList<BluetoothGattDescriptor> descriptorWriteQueue = new LinkedList<BluetoothGattDescriptor>();
        /// <summary>
        /// Characteristic of each pending write, kept in step with characteristicValueQueue, so
        /// node n of one pairs with node n of the other. The same characteristic object is queued
        /// for every chunk, so its value is set only when that entry reaches the head.
        /// </summary>
        private static LinkedList<BluetoothGattCharacteristic> characteristicWriteQueue = new LinkedList<BluetoothGattCharacteristic>();
        /// <summary>
        /// Payloads of pending characteristic writes, in the same order as
        /// characteristicWriteQueue.
        /// </summary>
        private static LinkedList<byte[]> characteristicValueQueue = new LinkedList<byte[]>();

        /// <summary>
        /// Each constructor replaces it with a new instance; ConnectThread creates one only if it
        /// is null before calling ConnectGatt.
        /// </summary>
        private static GattCallback callback;
        /// <summary>
        /// Rebuilt on every discovery with all services the device reports, including those whose
        /// characteristics are not examined.
        /// </summary>
        public static List<BluetoothGattService> gattServices;


        /// <summary>
        /// Перечень возможных свойств характеристики. Comparable to CBCharacteristicProperties.
        /// </summary>
        public enum CharacteristicPropertyType
        {
            /// <summary>
            /// Every value is a single bit, so a property set is a bitwise OR of these members.
            /// </summary>
            Broadcast = 1,
            /// <summary>Чтение, которое происходит ассинхронно</summary>
            Read = 2,
            /// <summary>Запись без подтверждения</summary>
            AppleWriteWithoutResponse = 4,
            /// <summary>Запись без подтверждения</summary>
            WriteWithoutResponse = 8,
            /// <summary>Добавление уведомления о записи характеристики. Для каждого изменения</summary>
            Notify = 16,
            /// <summary>Уведомление о записи в характеристику. Один триггер</summary>
            Indicate = 32,
            AuthenticatedSignedWrites = 64,
            ExtendedProperties = 128,
            NotifyEncryptionRequired = 256,
            IndicateEncryptionRequired = 512,
        }
        /// <summary>
        /// Свойства узнаваемые для каждой характеристики
        /// </summary>
        public interface ICharacteristic
        {
            event EventHandler<System.EventArgs> ValueUpdated;

            /// <summary>
            /// Уникальный идентификатор, класса <see cref="Guid"/>.
            /// </summary>
            Guid Id { get; }
                        
            String Uuid { get; }
            
            /// <summary>
            /// Значения передаваемые между устройствами.
            /// </summary>
            byte[] Value { get; }
            
            String StringValue { get; }
            
            object NativeCharacteristic { get; }
            
            /// <summary>
            /// A combination of CharacteristicPropertyType bits.
            /// </summary>
            CharacteristicPropertyType Properties { get; }
            
            bool CanRead { get; }
            
            bool CanUpdate { get; }
            
            bool CanWrite { get; }

            /// <summary>
            /// Запускается прием данных от устройства к которому подключен, основываясь на <see cref="CanUpdate"/> определитель char-а. 
            /// </summary>
            void StartUpdates();
            
            void StopUpdates();

            void Read();
            
            void Write(byte[] data);

        }

        /// <summary>
        /// Takes the default adapter, stores the context in the static field later used by
        /// ConnectGatt, and starts in STATE_NONE without posting a message. Because the static
        /// callback is replaced here, later GATT connections use the callback created by the newest
        /// instance.
        /// </summary>
        public AndroidThreads(Android.OS.Handler _handler, Android.Content.Context _content)
        {
            handler = _handler;
            // On a device without Bluetooth DefaultAdapter is null; Connect would then throw
            // inside its try and its catch would drop the request.
            adapter = BluetoothAdapter.DefaultAdapter;
            content = _content;
            state = STATE_NONE;

            callback = new GattCallback();
            Characteristics = new List<ICharacteristic>();
        }

        #endregion

        /// <summary>
        /// Установить состояние соединения
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void SetState(int _state)
        {
            // Any exception in this body is swallowed, so callers never see a failure from a state
            // change.
            try
            {
                state = _state;
                // reset_status suppresses the notification for exactly one call.
                if (!reset_status)
                {
                    // ObtainMessage(1, state, -1) puts the new state in arg1; SendToTarget queues
                    // it for the handler's thread, so the receiver sees the change after this
                    // method has returned.
                    handler.ObtainMessage(1, state, -1).SendToTarget();
                }
                // Cleared on every call, whether or not a message was posted.
                reset_status = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Получить состояние соединения
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int GetState()
        {
            // Synchronized like the other state methods, so it waits while Connect, Connected,
            // Stop or Dispose is running.
            return state;
        }
        /// <summary>
        /// Старт потока на коннект с устройством
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Connect(string _device, bool _is_ble)
        {
            // The whole body runs under the instance monitor. GetRemoteDevice runs first, so an
            // exception there, such as one raised by an invalid address, is swallowed before any
            // thread is cancelled or the state changes.
            try
            {
                // _device is the hardware address string of the remote device.
                BluetoothDevice device = adapter.GetRemoteDevice(_device);
                // Отмена любой потока, пытающегося сделать коннект
                if (state == STATE_CONNECTING)
                {
                    // A pending connect is cancelled only while the state is CONNECTING; its Run
                    // then finds that connectThread no longer refers to it and returns without
                    // handing over.
                    if (connectThread != null)
                    {
                        Android.Util.Log.Debug(TAG, "Отмена потока коннекта при команде коннект к " + _device);
                        connectThread.Cancel();
                        connectThread = null;
                    }
                }
                // Отмена любого потока, который были связаны с текущим соединением
                if (connectedThread != null)
                {
                    Android.Util.Log.Debug(TAG, "Отмена потока текущего соединения  при команде коннект к " + _device);
                    // ConnectedThread.Cancel closes the socket or disconnects GATT and also calls
                    // SetState(STATE_NONE), so the handler sees NONE before the CONNECTING posted
                    // below.
                    connectedThread.Cancel();
                    connectedThread = null;
                }
                // Set before the new thread starts, so its Run reads the mode for this request.
                is_ble = _is_ble;

                // Начало потока - подключения к устройству
                connectThread = new ConnectThread(device, this);
                // The thread starts before the state is set, but SetState, Connected and the
                // thread's handover all need the monitor that Connect holds until it returns.
                // CONNECTING is therefore reported before anything the new thread reports.
                connectThread.Start();
                SetState(STATE_CONNECTING);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Создать поток коннекта после того как коннект к какому-то устройству состоялся  Job: Manages a connection 
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Connected(BluetoothSocket _socket)
        {
            // Отмена любого потока, который был связан с текущим соединением
            if (connectThread != null)
            {
                // Normally already null, because Run clears connectThread before calling here; if
                // it were still set, its Cancel would close the socket that is being handed over.
                connectThread.Cancel();
                connectThread = null;
            }

            // Отмена любого потока, который были связаны с текущим соединением
            if (connectedThread != null)
            {
                connectedThread.Cancel();
                connectedThread = null;
            }

            // Старт for managing теущего соединения
            connectedThread = new ConnectedThread(_socket, this);
            connectedThread.Start();
        }

        /// <summary>
        /// Остановить все потоки
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop()
        {
            // Cancels both threads and then reports STATE_NONE.
            Android.Util.Log.Debug(TAG, "Пришла команда stop");
            // Отмена любого потока, который был связан с текущим соединением
            if (connectThread != null)
            {
                connectThread.Cancel();
                connectThread = null;
            }

            // Отмена любого потока, который были связаны с текущим соединением
            if (connectedThread != null)
            {
                connectedThread.Cancel();
                connectedThread = null;
            }
            // When a ConnectedThread was cancelled above, its Cancel has already posted
            // STATE_NONE, so the handler can receive that state twice.
            SetState(STATE_NONE);
        }

        /// <summary>
        /// Сброс всех потоков
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose()
        {
            // Same cancellation as Stop but without the final SetState; the state still becomes
            // NONE when a ConnectedThread is cancelled, because its Cancel sets it.
            Android.Util.Log.Debug(TAG, "Пришла команда Dispose");
            // Отмена любого потока, который был связан с текущим соединением
            if (connectThread != null)
            {
                connectThread.Cancel();
                connectThread = null;
            }

            // Отмена любого потока, который были связаны с текущим соединением
            if (connectedThread != null)
            {
                connectedThread.Cancel();
                connectedThread = null;
            }
        }

        /// <summary>
        /// Выполнить рестарт приложения.
        /// </summary>
        public void ConnectionLost()
        {
            // !!! Флаг рестарта
            Port.reconnect_flag = true;
            // Called from ConnectedThread when writes or reads fail. The method is not
            // synchronized, but SetState takes the instance monitor. The thread references are
            // left in place; only Port.reconnect_flag and the state change.
            SetState(STATE_NONE);
        }
        /// <summary>
        /// Пишем в поток отправки
        /// </summary>
        public Enums.Err_port Write(byte[] out_data)
        {
            // Create temporary object
            ConnectedThread r;
            // Synchronize a copy of the ConnectedThread
            lock (this)
            {
                // The check and the snapshot share the monitor of the Synchronized methods, so the
                // state and the thread are read together. The write itself runs outside the lock,
                // so a blocking socket write does not hold up Connect, Stop or GetState.
                if (state != STATE_CONNECTED)
                {
                    return Enums.Err_port.Err_Write_Port;
                }
                r = connectedThread;
            }
            // Perform the write unsynchronized
            r.Write(out_data);
            // Err_No only means the data was passed to ConnectedThread.Write; failures there
            // surface through ConnectionLost and the state change, not through this return value.
            return Enums.Err_port.Err_No;
        }
        /// <summary>
        /// Returns Err_Read_Port with null data when not connected; otherwise it blocks in
        /// ConnectedThread.Read until size bytes arrive or that method gives up.
        /// </summary>
        public Enums.Err_port Read(out byte[] in_data, int size)
        {
            // Create temporary object
            ConnectedThread r;
            // Synchronize a copy of the ConnectedThread
            lock (this)
            {
                // Same locked snapshot as Write, so a concurrent Stop cannot swap the thread
                // between the state check and the copy.
                if (state != STATE_CONNECTED)
                {
                    in_data = null;
                    return Enums.Err_port.Err_Read_Port;
                }
                r = connectedThread;
            }
            // Perform the write unsynchronized
            in_data = r.Read(size);
            // Чтение завершено
            handler.ObtainMessage(2).SendToTarget();
            // in_data can still be null here: ConnectedThread.Read returns null on timeout, end of
            // stream or a lost BLE link, and message 2 is posted in those cases too.
            return Enums.Err_port.Err_No;
        }
        /// <summary>
        /// Returns false without touching anything when not connected; true means a drain was
        /// attempted, even if that drain only logged an error.
        /// </summary>
        public bool ClearRead()
        {
            // Create temporary object
            ConnectedThread r;
            // Synchronize a copy of the ConnectedThread
            lock (this)
            {
                if (state != STATE_CONNECTED)
                {
                    return false;
                }
                r = connectedThread;
            }
            // Perform the write unsynchronized
            r.ClearRead();
            return true;
        }

        // Класс в рамках которого определяется написанный выше. Thread for connecting to BT device
        protected class ConnectThread : Java.Lang.Thread
        {
            /// <summary>
            /// Socket of the attempt in progress, kept in a field so that Cancel can close it from
            /// another thread; it stays null in BLE mode.
            /// </summary>
            private BluetoothSocket socket;
            private BluetoothDevice device;
            private AndroidThreads service;

            /// <summary>
            /// Only stores its arguments; Run does all the work on the new thread.
            /// </summary>
            public ConnectThread(BluetoothDevice _device, AndroidThreads _service)
            {
                device = _device;
                service = _service;
            }
            /// <summary>
            /// Classic mode tries a secure socket, then an insecure one, and clears connectThread
            /// before the handover. BLE mode starts ConnectGatt and then polls the static flags
            /// that GattCallback sets. Success leads to service.Connected and failure to
            /// service.Stop, unless another thread has replaced this one.
            /// </summary>
            public override void Run()
            {
                BluetoothSocket tmp = null;
                bool connecting_success = false;
                if (!is_ble)
                {
                    // Get a BluetoothSocket for a connection with the given BluetoothDevice
                    // !!! Для звуковой карты у Samsung S10e использовать insecure метод
                    try
                    {
                        // Secure RFCOMM socket, which uses an authenticated link. A creation
                        // failure only logs, leaves tmp null and skips the connect attempt.
                        tmp = device.CreateRfcommSocketToServiceRecord(MY_UUID_SECURE);
                    }
                    catch (Java.IO.IOException e)
                    {
                        Android.Util.Log.Debug(TAG, "Ошибка создания SECURE сокета create() failed", e);
                    }
                    // Discovery is cancelled before every connect attempt, because a running scan
                    // slows the connection.
                    socket = tmp;
                    // Всегда удаляем процесс discovery т.к. это замедляет коннект
                    service.adapter.CancelDiscovery();

                    // Создаем коннект используя BluetoothSocket - метод блокировки, ключ в том чтобы сделать коннект
                    // т.е. при несколько попыток сделать коннект через bonded
                    if (socket != null)
                    try
                    {
                        // Это вызов блокировки, результат должен быть или true или exception
                        Android.Util.Log.Debug(TAG, "----- КОННЕКТ к SECURE сокету: " + socket?.ToString());
                        // Blocks until connected or an IOException; Cancel on another thread
                        // closes this socket, which ends the call with an exception.
                        socket.Connect();
                        Android.Util.Log.Debug(TAG, "---------- Успешное соединение с сокетом !");
                        connecting_success = true;
                    }
                    catch (Java.IO.IOException e)
                    {
                        Android.Util.Log.Debug(TAG, "--------------- ОШИБКА коннекта к сокету: " + e.Message);
                        // Некоторый закрыли порт - закрываем сокет и выход
                        try
                        {
                            Android.Util.Log.Debug(TAG, "----- ЗАКРЫТЬ сокет " + socket?.ToString());

                            // A failed socket is closed before the fallback so that it does not
                            // hold the link.
                            socket.Close();
                        }
                        catch (Java.IO.IOException e2)
                        {
                            Android.Util.Log.Debug(TAG, "--------------- ОШИБКА закрытия сокета {0}", e2);
                        }
                    }
                    // Тут либо нету сокета либо проблема с соединением
                    if (!connecting_success)
                    {
                        // Get a BluetoothSocket for a connection with the
                        // given BluetoothDevice
                        try
                        {
                            // Это INSECURE метод обеспечить связь без bond
                            tmp = device.CreateInsecureRfcommSocketToServiceRecord(MY_UUID_INSECURE);
                        }
                        catch (Java.IO.IOException e)
                        {
                            Android.Util.Log.Debug(TAG, "Ошибка создания UNSECURE сокета create() failed", e);
                        }
                        // Fallback insecure socket, which needs no authenticated pairing. It runs
                        // whenever the secure attempt did not connect, including when that socket
                        // could not be created.
                        socket = tmp;

                        // Создаем коннект используя BluetoothSocket - метод блокировки, ключ в том чтобы сделать коннект
                        // т.е. при несколько попыток сделать коннект через bonded
                        if (socket != null)
                        try
                        {
                            // Это вызов блокировки, результат должен быть или true или exception
                            Android.Util.Log.Debug(TAG, "----- КОННЕКТ к SECURE сокету: " + socket?.ToString());
                            // Second blocking attempt, with the same failure handling as the
                            // secure one.
                            socket.Connect();
                            Android.Util.Log.Debug(TAG, "---------- Успешное соединение с сокетом !");
                            connecting_success = true;
                        }
                        catch (Java.IO.IOException e)
                        {
                            Android.Util.Log.Debug(TAG, "--------------- ОШИБКА коннекта к сокету: " + e.Message);
                            // Некоторый закрыли порт - закрываем сокет и выход
                            try
                            {
                                Android.Util.Log.Debug(TAG, "----- ЗАКРЫТЬ сокет " + socket?.ToString());

                                socket.Close();
                            }
                            catch (Java.IO.IOException e2)
                            {
                                Android.Util.Log.Debug(TAG, "--------------- ОШИБКА закрытия сокета {0}", e2);
                            }
                        }
                    }

                    // Ресетим поток т.к. мы сделали коннект
                    lock (service)
                    {
                        // Connect or Stop replaced or cleared connectThread while this thread was
                        // blocked, so the newer request takes over and this run ends without
                        // calling Connected or Stop.
                        if (service.connectThread != this)
                            return;
                        // Cleared before the handover so that Connected does not cancel this
                        // thread and close the socket it is given.
                        service.connectThread = null;
                    }
                }
                else
                {
                    // BLE path: no socket is opened; the outcome depends on the static flags that
                    // GattCallback sets.
                    service.adapter.CancelDiscovery();
                    // Reset first, so a ready flag left from an earlier link cannot end the wait
                    // loop at once.
                    ble_services_ready = false;
                    try
                    {
                        // Переходим к сервису
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 22)
                        {
                            // The static callback is created here only if it is missing; both
                            // ConnectGatt overloads receive it, with autoConnect false.
                            if (callback == null)
                                callback = new GattCallback();
                            // Создаем коннект
                            bluetoothGatt = device.ConnectGatt(content, false, callback, BluetoothTransports.Le);
                        }
                        else
                            bluetoothGatt = device.ConnectGatt(content, false, callback);
                    }
                    catch { }

                    // Polls every 200 ms until discovery reports readiness. Each pass that sees
                    // bonding restarts the clock, so the 5-second limit counts only time without
                    // bonding. For example, if discovery never sets the flag and no bonding
                    // happens, the loop ends a little over 5 s after it starts.
                    DateTime beg_time = DateTime.UtcNow;
                    TimeSpan time;
                    do
                    {
                        time = DateTime.UtcNow - beg_time;
                        Java.Lang.Thread.Sleep(200);
                        // Если за 5 секунд никакого спааривания не произошло значит сервисы можно сразу считать размеченными и не производить их обновление а свзязь уже установлена
                        if (time.TotalSeconds > 5 & !is_bonding_now)
                            break;
                        // Если идет спаривание то возвращаем таймер на 0
                        if (is_bonding_now)
                            beg_time = DateTime.UtcNow;
                        Android.Util.Log.Debug("----- ConnectThread", "Ожидаем коннекта, статус сейчас пытается спарится: " + is_bonding_now.ToString());
                    }
                    while (!ble_services_ready);
                    // Если спаривания не было значит нужно обновить сервисы
                    if (discover_services)
                    {
                        // Bonding was seen during discovery, so services are discovered again
                        // after a 500 ms pause. The ready flag is cleared first so that only this
                        // new pass can set it, which requires the device to be Bonded.
                        ble_services_ready = false;
                        Java.Lang.Thread.Sleep(500);
                        bluetoothGatt.DiscoverServices();
                        beg_time = DateTime.UtcNow;
                        do
                        {
                            time = DateTime.UtcNow - beg_time;
                            // Waits up to about 15 s in 500 ms steps; bonding no longer restarts
                            // the clock.
                            Java.Lang.Thread.Sleep(500);
                            // Если за 5 секунд никакого спааривания не произошло значит сервисы можно сразу считать размеченными и не производить их обновление а свзязь уже установлена
                            // На всякий случай 15 секунд ждем
                            if (time.TotalSeconds > 15)
                                break;
                            Android.Util.Log.Debug("----- ConnectThread", "Ожидаем после спаривания обновление сервисов " + is_bonding_now.ToString());
                        }
                        while (!ble_services_ready);
                    }
                    // Success depends only on the ready flag; a ready link clears connectThread
                    // under the lock, as the classic path does.
                    if (ble_services_ready)
                    {
                        connecting_success = true;
                        // Ресетим поток т.к. мы сделали коннект
                        lock (service)
                        {
                            if (service.connectThread != this)
                                return;
                            service.connectThread = null;
                        }
                    }
                    else if (service.connectThread != this)
                        return;
                }
                // For BLE, socket is null, and Connected builds a ConnectedThread that ignores it.
                // A failed BLE attempt that is still stored as connectThread reaches the failure
                // branch, where Stop cancels this thread and disconnects the GATT object.
                if (connecting_success)
                {
                    // !!! Снимаем флаг
                    Port.reconnect_flag = false;
                    // Both Port flags are lowered on success before the handover.
                    Port.connect_fail_flag = false;
                    // Вытаскиваем из потока и запускваем как отдельную СМЕЖНУЮ задачу
                    service.Connected(socket);
                }
                else
                {
                    // connect_fail_flag is raised before Stop, which cancels any remaining thread
                    // and reports STATE_NONE.
                    Port.connect_fail_flag = true;
                    Android.Util.Log.Debug(TAG, "Коннект закончился неудачей, подняли флаг ошибки соединения - останавливаем все потоки ");
                    service.Stop();
                }
            }
            // Отмена
            public void Cancel()
            {
                // Closing the socket aborts a blocking Connect in Run. The GATT disconnect acts on
                // the static object, so it affects whichever GATT link is current. Only
                // IOException is caught here.
                try
                {
                    if (socket != null)
                    {
                        Android.Util.Log.Debug(TAG, "---- !!! Закрываем сокет {0}", socket);
                        socket.Close();
                    }
                    if (bluetoothGatt != null)
                    {
                        Android.Util.Log.Debug(TAG, "---- !!! Закрываем BLE сокет {0}", socket);
                        Android.Util.Log.Debug(TAG, "------ bluetoothGatt.Disconnect()");
                        // Disconnect without Close; GattCallback closes the object when the
                        // Disconnected state arrives.
                        bluetoothGatt.Disconnect();
                    }
                }
                catch (Java.IO.IOException) { /* Close() of connect socket failed */ }
                // Logged even when there was nothing to close.
                Android.Util.Log.Debug(TAG, " Отмена потока ConnectThread");
            }
        }

        // Поток связанный с текущим потоком
        private class ConnectedThread : Java.Lang.Thread
        {
            private BluetoothSocket socket;
            /// <summary>
            /// Null if the socket's streams could not be obtained; used only in classic mode.
            /// </summary>
            private Stream inStream;
            private Stream outStream;
            private AndroidThreads service;

            /// <summary>
            /// The work is done in the constructor, not in a thread body: it captures the socket
            /// streams and reports STATE_CONNECTED. SetState re-enters the monitor that Connected
            /// already holds.
            /// </summary>
            public ConnectedThread(BluetoothSocket socket, AndroidThreads service)
            {
                if (!is_ble)
                {
                    this.socket = socket;
                    this.service = service;

                    Stream tmpIn = null;
                    Stream tmpOut = null;

                    // Получаем выходной и входной каналы через Socket
                    try
                    {
                        tmpIn = this.socket.InputStream;
                        tmpOut = this.socket.OutputStream;
                    }
                    catch (Java.IO.IOException e)
                    {
                        Android.Util.Log.Debug(TAG, "--- временный сокет не создан, ошибка  - {0}", e);
                    }

                    inStream = tmpIn;
                    outStream = tmpOut;
                    // Reported even if the streams could not be obtained.
                    service.SetState(STATE_CONNECTED);
                }
                else
                {
                    // In BLE mode no socket is stored; all traffic goes through the static GATT
                    // object and tx_buffer.
                    this.service = service;
                    service.SetState(STATE_CONNECTED);
                }
            }
            /// <summary>
            /// Static, so every ConnectedThread shares it; Write, Read and ClearRead set it to true
            /// on entry and back to false at their end.
            /// </summary>
            public static bool isBusy;
            /// <summary>
            /// Запись в выходной поток
            /// </summary>
            /// <param name="buffer"> Данные для записи </param>
            public void Write(byte[] buffer)
            {
                // Classic mode writes to the socket stream with retries; BLE mode queues the data
                // for a GATT characteristic write.
                bool conn_lost = false;
                int count = 0;
                isBusy = true;
                if (!is_ble)
                {
                    do
                    {
                        try
                        {
                            // Each retry sends the whole buffer again, and a success sets count to
                            // 0, which ends the loop. With MAX_MISTAKES = 3, the first two
                            // failures make count 1 and 2 and retry, and the third sets conn_lost,
                            // so the data is tried three times in all.
                            outStream.Write(buffer, 0, buffer.Length);
                            count = 0;
                        }
                        catch (Java.IO.IOException)
                        {
                            // Пытаемся пропихнуть ещё раз
                            count++;
                            if (count >= MAX_MISTAKES)
                                conn_lost = true;
                        }
                    }
                    while (count != 0 & !conn_lost);
                    // Only exhausted retries report a lost link; a single failure that is followed
                    // by a success does not.
                    if (conn_lost)
                        service.ConnectionLost();
                }
                else
                {
                    try
                    {
                        // The MLDP characteristic is preferred when discovery found it; otherwise
                        // the transparent RX one is written.
                        BluetoothGattCharacteristic characteristic;
                        // Для MLDP пишем в MLDP характеристику, если ее нет то в Transparent
                        if (mldpDataCharacteristic != null)
                            characteristic = mldpDataCharacteristic;
                        else
                            characteristic = transparentRxDataCharacteristic;

                        // Without a GATT object, a data characteristic or a finished discovery,
                        // the data is dropped and nothing is reported.
                        if (bluetoothGatt == null || characteristic == null || !ble_services_ready)
                            return;

                        // Value and characteristic are queued together; the two queues must stay
                        // the same length, because OnCharacteristicWrite pairs their heads.
                        characteristicValueQueue.AddLast(buffer);
                        characteristicWriteQueue.AddLast(characteristic);

                        //If there is more than one characteristic in the queue, then wait for the Callback to writeCharacteristic for the rest.
                        if (characteristicWriteQueue.Count == 1)
                        {
                            // Example: three quick calls queue A, B and C, but only A is written
                            // here; B starts from A's write callback and C from B's.
                            characteristic.SetValue(buffer);
                            if (!bluetoothGatt.WriteCharacteristic(characteristic))
                            {
                                Android.Util.Log.Debug("---- Write BLE", "Ошибка записи характеристики");
                                // If the stack refuses to start the write, no callback will
                                // follow, so the entry is removed here to keep later writes from
                                // waiting behind it.
                                characteristicWriteQueue.RemoveFirst();
                                characteristicValueQueue.RemoveFirst();
                            }
                        }
                    }
                    catch
                    {
                        // Any exception while queuing or writing is reported as a lost link.
                        service.ConnectionLost();
                    }
                }
                // This lock is on the ConnectedThread object, not on the service's monitor.
                lock (this)
                {
                    isBusy = false;
                }
            }
            /// <summary>
            /// Чтение из входного потока
            /// </summary>
            /// <param name="size"> Число байт которое необходимо прочитать </param>
            public byte[] Read(int size)
            {
                // Blocks until exactly size bytes are collected. Classic mode reads them from the
                // socket stream; BLE mode takes them from the notification chunks in tx_buffer. On
                // failure it returns null, and depending on the case it reports the link lost.
                isBusy = true;
                int num_read = 0;
                int count = 0;
                bool find = false;
                // The BLE path fills and returns find_out_data; the classic path returns buffer
                // when it is full, or null on failure.
                byte[] find_out_data = new byte[size];
                byte[] buffer = new byte[size];
                // A request for zero bytes returns null at once.
                if (size == 0)
                    return null;

                // Set типа режим бесконечного чтения а выжодим только в случае ошибки или когда нашли то что надо
                if (!is_ble)
                {
                    // Each pass of the outer loop waits for one chunk and appends it to buffer.
                    do
                    {
                        // The 10-second limit restarts for every chunk, so a stream that keeps
                        // delivering small pieces never times out as a whole.
                        DateTime beg_time = DateTime.UtcNow;
                        TimeSpan time;
                        try
                        {
                            bool received = false;
                            do
                            {
                                time = DateTime.UtcNow - beg_time;
                                // Polls IsDataAvailable continuously, without sleeping, until data
                                // arrives or 10 s pass.
                                if (inStream.IsDataAvailable())
                                    try
                                    {
                                        // Reads into buffer after the bytes already collected and
                                        // asks for at most size - count bytes, so buffer cannot
                                        // overflow. Example: size 10 and a first read of 4 bytes
                                        // make count 4, so the next call asks for 6 bytes at
                                        // offset 4.
                                        num_read = inStream.Read(buffer, count, size - (count));
                                        received = true;
                                        break;
                                    }
                                    catch
                                    {
                                        // Read errors and timeouts both become an exception that
                                        // the catch below handles.
                                        throw new Exception("Timeout");
                                    }
                            }
                            while (time.TotalSeconds <= 10);
                            if (!received)
                                throw new Exception("Timeout");
                        }
                        catch
                        {
                            isBusy = false;
                            find_out_data = null;
                            // Until one full read has completed, check_state is still true, so a
                            // timeout returns null without declaring the link lost.
                            if (!check_state)
                                service.ConnectionLost();
                            find = true;
                            break;
                        }

                        // A zero-byte read is treated as a failure: null is returned, and the link
                        // is reported lost under the same check_state rule.
                        if (num_read == 0)
                        {
                            isBusy = false;
                            find_out_data = null;
                            if (!check_state)
                            {
                                Android.Util.Log.Debug(TAG, "--- ОШИБКА при чтении Соединение потеряно");
                                service.ConnectionLost();
                            }
                            find = true;
                        }
                        // count grows only when this pass did not fail.
                        if (find_out_data != null) // Соединили
                            count = count + num_read;
                        // Если заполнился буфер - анализ разметчика
                        if (count >= size)
                        {
                            // buffer now holds exactly size bytes and becomes the result.
                            find = true;
                            find_out_data = buffer;
                        }
                    }
                    while (!find);
                }
                else
                {
                    // BLE uses one 5-second deadline for the whole call, measured from entry and
                    // not restarted when chunks arrive; it is checked only while tx_buffer is
                    // empty.
                    DateTime beg_time = DateTime.UtcNow;
                    do
                    {
                        try
                        {
                            TimeSpan time = DateTime.UtcNow - beg_time;
                            // The lock covers the whole if/else below, including the timeout
                            // branch, so OnCharacteristicChanged cannot append while a chunk is
                            // being split.
                            lock (tx_buffer)
                            if (tx_buffer.Count > 0)
                            {
                                try
                                {
                                    // Fast path for a first chunk that already holds enough.
                                    // Example: size 4 and a 6-byte chunk return bytes 0 to 3, the
                                    // chunk is replaced by its last 2 bytes, and data_ready
                                    // becomes true.
                                    if (count == 0 && tx_buffer[0].Length >= size)
                                    {
                                        Array.Copy(tx_buffer[0], find_out_data, size);
                                        data_ready = (tx_buffer[0].Length > size);
                                        if (data_ready)
                                        {
                                            // The unread tail replaces the head chunk, so the next
                                            // Read starts with it.
                                            byte[] buf = new byte[tx_buffer[0].Length - size];
                                            for (int i = size; i < tx_buffer[0].Length; i++)
                                            {
                                                buf[i - size] = tx_buffer[0][i];
                                            }
                                            tx_buffer[0] = buf;
                                        }
                                        else
                                            tx_buffer.RemoveAt(0);
                                        find = true;
                                    }
                                    else
                                    {
                                        // Accumulating path: copies only the bytes that still fit,
                                        // but count grows by the whole chunk length.
                                        for (int i = 0; i < tx_buffer[0].Length; i++)
                                        {
                                            if (count + i < size)
                                                find_out_data[count + i] = tx_buffer[0][i];
                                        }
                                        count += tx_buffer[0].Length;
                                        if (count >= size)
                                        {
                                            // used is the number of bytes this chunk contributed.
                                            // Example: size 10 with chunks of 6 and 7 bytes gives
                                            // count 6 after the first chunk, which is removed; the
                                            // second chunk makes count 13, so used = 7 - 3 = 4 and
                                            // its last 3 bytes stay queued.
                                            int used = tx_buffer[0].Length - (count - size);
                                            data_ready = (count > size);
                                            if (data_ready)
                                            {
                                                byte[] buf = new byte[count - size];
                                                for (int i = used; i < tx_buffer[0].Length; i++)
                                                {
                                                    buf[i - used] = tx_buffer[0][i];
                                                }
                                                tx_buffer[0] = buf;
                                            }
                                            else
                                                tx_buffer.RemoveAt(0);
                                            find = true;
                                        }
                                        else
                                            tx_buffer.RemoveAt(0);
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any error while splitting chunks becomes an exception; the
                                    // outer catch clears data_ready and, since find stays false,
                                    // the loop tries again.
                                    throw new Exception("Timeout");
                                }
                            }
                            else
                            if (time.TotalSeconds > 5)
                            {
                                // Nothing arrived within 5 s of entry: the call returns null and
                                // reports the link lost, regardless of check_state.
                                isBusy = false;
                                find_out_data = null;
                                Android.Util.Log.Debug(TAG, "--- ОШИБКА при чтении BLE Соединение потеряно");
                                service.ConnectionLost();
                                find = true;
                            }
                        }
                        catch
                        {
                            data_ready = false;
                        }
                    }
                    while (!find);
                }
                // Only the classic path and the BLE accumulating path raise count; the BLE fast
                // path leaves count at 0 and so does not clear check_state.
                if (count >= size)
                    check_state = false;
                // isBusy is reset under the ConnectedThread's own lock.
                lock (this)
                {
                    isBusy = false;
                }
                return find_out_data;
            }
            // Отмена коннекта
            public void Cancel()
            {
                // Called by Connect, Connected, Stop and Dispose; after closing the socket or
                // disconnecting GATT it sets STATE_NONE, which posts message 1 unless reset_status
                // suppresses it.
                Android.Util.Log.Debug(TAG, "--- Отмена - Отменяем коннект");
                if (!is_ble)
                {
                    // Отмена
                    try
                    {
                        Android.Util.Log.Debug(TAG, "--- Закрываем сокет и стримі !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                        socket.Close();
                    }
                    catch (Java.IO.IOException e)
                    {
                        Android.Util.Log.Debug(TAG, "----------------Ошибка закрытия сокета  - {0}", e);
                    }
                }
                else
                {
                    Android.Util.Log.Debug(TAG, "------ bluetoothGatt.Disconnect()");
                    // Acts on the static GATT object; any exception, including one from a null
                    // object, is ignored.
                    try { bluetoothGatt.Disconnect(); } catch { }
                }
                // Reports NONE even when closing failed.
                service.SetState(STATE_NONE);
            }
            /// <summary>
            /// Clear read buffer
            /// </summary>
            public void ClearRead()
            {
                // Classic mode drains bytes that are already buffered on the socket; BLE mode
                // empties tx_buffer. Stale data therefore cannot satisfy the next Read.
                isBusy = true;
                try
                {
                    if (!is_ble)
                    {
                        // Discards in 256-byte pieces until IsDataAvailable reports nothing; bytes
                        // that arrive after that are kept.
                        byte[] discard = new byte[256];
                        while (inStream.IsDataAvailable())
                            inStream.Read(discard, 0, discard.Length);
                    }
                    else
                        lock (tx_buffer)
                            tx_buffer.Clear();
                }
                catch (Java.Lang.Exception e)
                {
                    // Only Java exceptions are caught; isBusy is still reset afterwards.
                    Android.Util.Log.Debug(TAG, "ОШИБКА Очистки буфера ", e);
                }

                lock (this)
                {
                    isBusy = false;
                }
            }
        }
        /// <summary>
        /// The Android Bluetooth stack calls these methods. The callback shares all its state with
        /// the outer class through static fields, so it acts on whichever GATT link is current.
        /// </summary>
        public class GattCallback : Android.Bluetooth.BluetoothGattCallback
        {
            // BLUETOOTH NEW VERSION
            #region ConnectionStatusMonitoringGATTServerBluetooth 
            // Основаннаия на https://stuff.mit.edu/afs/sipb/project/android/sdk/android-sdk-linux/platforms/android-22/samples/BluetoothGatt/src/com.example.android.bluetoothlegatt/BluetoothLeService.html
            /// <summary>
            /// Если изменилось состояние
            /// mBluetoothAdapter может быть null, если сервер отключен
            /// </summary>
            public override void OnConnectionStateChange(BluetoothGatt gatt, [global::Android.Runtime.GeneratedEnum] GattStatus status, [global::Android.Runtime.GeneratedEnum] ProfileState newState)
            {
                // A successful connect starts service discovery; a disconnect, whatever the
                // status, closes the GATT object and resets the shared state for the current link.
                base.OnConnectionStateChange(gatt, status, newState);
                try
                {
                    if (status == GattStatus.Success)
                    {
                        if (newState == ProfileState.Connected)
                        {
                            // Queues left from an earlier link are cleared; otherwise new writes
                            // would wait behind entries whose callbacks will never come.
                            descriptorWriteQueue.Clear();
                            characteristicWriteQueue.Clear();
                            characteristicValueQueue.Clear();
                            // Обязательная задержка - иначе DiscoverServices не проходит !
                            Java.Lang.Thread.Sleep(600);
                            // Uses the static bluetoothGatt rather than the gatt argument;
                            // OnServicesDiscovered then finds the characteristics.
                            bluetoothGatt.DiscoverServices(); //Discover services after connection is successful
                        }
                        else if (newState == ProfileState.Disconnected)
                        {
                            // The GATT object is closed in every disconnect case, but shared state
                            // is reset only when it is the current one, so a late event from an
                            // older connection does not wipe out a newer link.
                            gatt.Close();
                            if (gatt.Equals(bluetoothGatt))
                            {
                                ble_services_ready = false;
                                bluetoothGatt = null;
                                lock (tx_buffer)
                                if (tx_buffer.Count > 0)
                                    tx_buffer.Clear();
                            }
                        }
                    }
                    else
                    {
                        // A disconnect reported with a failure status gets the same cleanup.
                        if (newState == ProfileState.Disconnected)
                        {
                            gatt.Close();
                            if (gatt.Equals(bluetoothGatt))
                            {
                                bluetoothGatt = null;
                                ble_services_ready = false;
                                lock (tx_buffer)
                                if (tx_buffer.Count > 0)
                                    tx_buffer.Clear();
                            }
                        }
                    }
                }
                catch (Java.Lang.Exception e)
                {
                    // Only Java exceptions are caught and logged.
                    Android.Util.Log.Debug("----- BluetoothGattCallback", "Oops, exception caught in " + e.StackTrace + ": " + e.Message);
                }
            }
            #endregion

            // Сервера сделаны на подключение
            #region ServicesDiscoveringGATT
            /// <summary>
            /// При вызове бондинга Если устроство не было поделено с данным смартфоном, BluetoothGatt попытается прикрепить
            /// For GATT серверы два варианта - делаем обнаружение сервисов и характеристик BluetoothGatt.databaseOutOfSync(), 
            ///  - или обнаружение а после этого обнаружение сервисов
            /// </summary>
            public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
            {
                // Finds the data characteristics, subscribes to notifications, and marks the link
                // ready once bonding has settled. The status argument is not checked; the services
                // are read from gatt.Services as they stand.
                base.OnServicesDiscovered(gatt, status);
                // Cleared first, so characteristics from an earlier discovery cannot remain after
                // a device that lacks them.
                transparentRxDataCharacteristic = null;
                transparentTxDataCharacteristic = null;
                mldpDataCharacteristic = null;
                // A new list replaces the old one on each discovery.
                gattServices = new List<BluetoothGattService>();
                foreach (BluetoothGattService gattService in gatt.Services)
                {
                    gattServices.Add(gattService);
                    UUID UUID_current = gattService.Uuid;
                    // Only characteristics of the two private services are examined; other
                    // services are only recorded. The | operator evaluates both comparisons.
                    if (UUID_current.Equals(UUID_TANSPARENT_PRIVATE_SERVICE) | UUID_current.Equals(UUID_MLDP_PRIVATE_SERVICE))
                    {
                        foreach (BluetoothGattCharacteristic gattCharacteristic in gattService.Characteristics)
                        {
                            UUID_current = gattCharacteristic.Uuid;
                            if (UUID_current.Equals(UUID_TRANSPARENT_TX_PRIVATE_CHAR))
                            {
                                transparentTxDataCharacteristic = gattCharacteristic;
                                GattProperty prop = gattCharacteristic.Properties;
                                // Test read
                                if ((prop.HasFlag(GattProperty.Read)))
                                {
                                    Android.Util.Log.Debug("UUID_TRANSPARENT_TX_PRIVATE_CHAR", "!!!! This characteristic supports reading from it.");
                                }
                                // Test уведомлений об изменении характеристики
                                if ((prop & GattProperty.Notify) != 0)
                                {
                                    // Запускам прослушку характеристики
                                    bluetoothGatt.SetCharacteristicNotification(gattCharacteristic, true);
                                    // Subscribing needs both the local notification switch and the
                                    // descriptor write to the device.
                                    BluetoothGattDescriptor descriptor = gattCharacteristic.GetDescriptor(UUID_CHAR_NOTIFICATION_DESCRIPTOR);
                                    descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                                    descriptorWriteQueue.AddLast(descriptor);
                                    // Only the first queued descriptor write starts here;
                                    // OnDescriptorWrite chains the rest, so the TX and MLDP
                                    // subscriptions never overlap.
                                    if (descriptorWriteQueue.Count == 1)
                                        bluetoothGatt.WriteDescriptor(descriptor);
                                }
                                // Тест режима слабой записи
                                if ((prop & GattProperty.WriteNoResponse) != 0)
                                {
                                    // Set the write type to the equivalent of CBCharacteristicWriteWithoutResponse in iOS
                                    gattCharacteristic.WriteType = GattWriteType.NoResponse;
                                }
                            }
                            else // Задание внутренней информационной характеристики
                            if (UUID_current.Equals(UUID_TRANSPARENT_RX_PRIVATE_CHAR))
                            {
                                // Outgoing data goes to this characteristic when no MLDP
                                // characteristic is present.
                                transparentRxDataCharacteristic = gattCharacteristic;
                                GattProperty prop = gattCharacteristic.Properties;
                                // Test read
                                if ((prop.HasFlag(GattProperty.Read)))
                                {
                                    Android.Util.Log.Debug("UUID_TRANSPARENT_RX_PRIVATE_CHAR", "!!!! This characteristic supports reading from it.");
                                }
                                // Тест режима слабой записи
                                if ((prop & GattProperty.WriteNoResponse) != 0)
                                {
                                    // Set the write type to the equivalent of CBCharacteristicWriteWithoutResponse in iOS
                                    gattCharacteristic.WriteType = GattWriteType.NoResponse;
                                }
                            }
                            else
                            if (UUID_current.Equals(UUID_MLDP_DATA_PRIVATE_CHAR))
                            {
                                // One characteristic carries both directions: it is written to and
                                // subscribed for notifications.
                                mldpDataCharacteristic = gattCharacteristic;
                                GattProperty prop = gattCharacteristic.Properties;
                                // Test read
                                if ((prop.HasFlag(GattProperty.Read)))
                                {
                                    Android.Util.Log.Debug("UUID_MLDP_DATA_PRIVATE_CHAR", "!!!! This characteristic supports reading from it.");
                                }
                                // Test уведомлений об изменении характеристики
                                if ((prop & GattProperty.Notify) != 0)
                                {
                                    // Запускам прослушку характеристики
                                    bluetoothGatt.SetCharacteristicNotification(gattCharacteristic, true);
                                    BluetoothGattDescriptor descriptor = gattCharacteristic.GetDescriptor(UUID_CHAR_NOTIFICATION_DESCRIPTOR);
                                    descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                                    descriptorWriteQueue.AddLast(descriptor);
                                    if (descriptorWriteQueue.Count == 1)
                                        bluetoothGatt.WriteDescriptor(descriptor);
                                }
                            }
                        }
                    }
                }
                // The link is usable with the MLDP characteristic alone, or with both transparent
                // characteristics.
                if (mldpDataCharacteristic == null)
                {
                    // Without either, the method returns without setting ble_services_ready, so
                    // ConnectThread's wait runs out and the connect fails.
                    if ((transparentRxDataCharacteristic == null) || (transparentTxDataCharacteristic == null))
                    {
                        Android.Util.Log.Debug("----- BluetoothGattCallback", "Не нашли необходимого транспортного уровня MLDP or Transparent service");
                        // Будем ломать - нет сервера
                        return;
                    }
                }
                // Спарились
                Java.Lang.Thread.Sleep(600);
                // Blocks this callback in 600 ms steps while the device is bonding; is_bonding_now
                // keeps ConnectThread's wait from expiring.
                while (gatt.Device.BondState == Bond.Bonding)
                {
                    is_bonding_now = true;
                    // В случае спаривания ставим флаг делать discover
                    discover_services = true;
                    Java.Lang.Thread.Sleep(600);
                }
                is_bonding_now = false;
                // Ready when the device ends Bonded, or when discover_services is false. If
                // bonding ends in any other state after being seen, readiness stays false and
                // ConnectThread's second discovery waits up to 15 s.
                if (gatt.Device.BondState == Bond.Bonded || !discover_services)
                    ble_services_ready = true;
            }

            /// <summary>
            /// Читаем данные из устройства
            /// </summary>
            public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                // Nothing beyond the base call; data arrives through notifications instead.
                base.OnCharacteristicRead(gatt, characteristic, status);
            }
            public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
            {
                base.OnCharacteristicChanged(gatt, characteristic);
                // Each notification becomes one chunk in tx_buffer; Read splits or joins these
                // chunks to collect the size it needs. Example: notifications of 6 and 7 bytes
                // give two entries, and a Read of 10 consumes the first whole and 4 bytes of the
                // second.
                byte[] bytes_in = characteristic.GetValue();
                if (bytes_in != null)
                {
                    // Locked on tx_buffer itself, the same object Read and ClearRead lock.
                    lock (tx_buffer)
                        tx_buffer.Add(bytes_in);
                    Android.Util.Log.Debug("----- BluetoothGattCallback", "------ Получено : " + bytes_in.Length.ToString() + " байт " + string.Join(", ", bytes_in.Select(b => b.ToString("X2")))); ;
                }
            }

            /// <summary>
            /// Сделали запись в устройство - задание характеристики
            /// </summary>
            public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [global::Android.Runtime.GeneratedEnum] GattStatus status)
            {
                base.OnCharacteristicWrite(gatt, characteristic, status);
                Android.Util.Log.Debug("----- BluetoothGattCallback", "------OnCharacteristicWrite");
                try
                {
                    if (status != GattStatus.Success)
                    {
                        Android.Util.Log.Debug("----- BluetoothGattCallback", "Error writing GATT characteristic with status: " + status.ToString());
                    }
                    // The head is removed whatever the status, so a failed write does not block
                    // the queue; its data is not sent again.
                    characteristicWriteQueue.Remove(characteristicWriteQueue.First);
                    if (characteristicValueQueue.Count > 0)
                        characteristicValueQueue.RemoveFirst();

                    //if there is more to write, do it!
                    if (characteristicWriteQueue.Count > 0)
                    {
                        // The value is set just before each write, because the same characteristic
                        // object is queued for every chunk.
                        characteristicWriteQueue.First.Value.SetValue(characteristicValueQueue.First.Value);
                        bluetoothGatt.WriteCharacteristic(characteristicWriteQueue.First.Value);
                    }
                }
                catch (Java.Lang.Exception e)
                {
                    Android.Util.Log.Debug("----- BluetoothGattCallback", "Oops, exception caught in " + e.StackTrace + ": " + e.Message);
                }
            }
            /// <summary>
            /// Сделали запись в устройство - описания его характеристик
            /// </summary>
            public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [global::Android.Runtime.GeneratedEnum] GattStatus status)
            {
                base.OnDescriptorWrite(gatt, descriptor, status);
                Android.Util.Log.Debug("----- BluetoothGattCallback", "------OnDescriptorWrite");
                try
                {
                    if (status != GattStatus.Success)
                    {
                        Android.Util.Log.Debug("----- BluetoothGattCallback", "Error writing GATT descriptor with status: " + status.ToString());
                    }

                    // Same chaining as for characteristic writes: a failed descriptor write is
                    // logged and skipped.
                    descriptorWriteQueue.Remove(descriptorWriteQueue.First);

                    //if there is more to write, do it!
                    if (descriptorWriteQueue.Count > 0)
                        bluetoothGatt.WriteDescriptor(descriptorWriteQueue.First());
                }
                catch (Java.Lang.Exception e)
                {
                    Android.Util.Log.Debug("----- BluetoothGattCallback", "Oops, exception caught in " + e.StackTrace + ": " + e.Message);
                }
            }
            /// <summary>
            /// Чтение описания устройства
            /// </summary>
            public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [global::Android.Runtime.GeneratedEnum] GattStatus status)
            {
                // Only logs; descriptors are never read.
                base.OnDescriptorRead(gatt, descriptor, status);
                Android.Util.Log.Debug("----- BluetoothGattCallback", "------OnDescriptorRead");
            }
            /// <summary>
            /// Запись физического слоя выполнена
            /// </summary>
            public override void OnReliableWriteCompleted(BluetoothGatt gatt, [global::Android.Runtime.GeneratedEnum] GattStatus status)
            {
                // Only logs; no reliable-write transaction is started.
                base.OnReliableWriteCompleted(gatt, status);
                Android.Util.Log.Debug("----- BluetoothGattCallback", "------OnReliableWriteCompleted");
            }
            /// <summary>
            /// Получен уровень сигнала RSSI
            /// </summary>
            public override void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [global::Android.Runtime.GeneratedEnum] GattStatus status)
            {
                // Only logs; the rssi value is not used.
                base.OnReadRemoteRssi(gatt, rssi, status);
                Android.Util.Log.Debug("----- BluetoothGattCallback", "------OnReadRemoteRssi");
            }

            #endregion
        }
    }
}
