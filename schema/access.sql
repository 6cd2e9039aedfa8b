-- Tables that the parts read and write, for Microsoft Access (Jet SQL).
CREATE TABLE callin (
  callin_id COUNTER PRIMARY KEY,
  callin_datetime TEXT(30),
  callin_phone TEXT(50),
  callin_ch LONG,
  callin_card LONG,
  callin_localnumber TEXT(50),
  callin_linkmanid LONG,
  callin_linkmanname TEXT(100),
  callin_companyid LONG,
  callin_companyname TEXT(200),
  callin_recordno TEXT(100),
  callin_stationno TEXT(50),
  callin_memo TEXT(255),
  callin_placename TEXT(100)
);
CREATE TABLE callout (
  callout_id COUNTER PRIMARY KEY,
  callout_datetime TEXT(30),
  callout_phone TEXT(50),
  callout_ch LONG,
  callout_card LONG,
  callout_localnumber TEXT(50),
  callout_linkmanid LONG,
  callout_linkmanname TEXT(100),
  callout_companyid LONG,
  callout_companyname TEXT(200),
  callout_recordno TEXT(100),
  callout_stationno TEXT(50),
  callout_memo TEXT(255),
  callout_placename TEXT(100)
);
CREATE TABLE product (
  product_id COUNTER PRIMARY KEY,
  product_no TEXT(50),
  product_name TEXT(100),
  product_item TEXT(100),
  product_unit TEXT(20),
  product_spec TEXT(100),
  product_cost SINGLE,
  product_price SINGLE,
  product_memo TEXT(255)
);
CREATE TABLE record (
  record_id COUNTER PRIMARY KEY,
  record_no TEXT(100),
  record_channelid LONG,
  record_channelnumber TEXT(50),
  record_direction TEXT(10),
  record_starttime TEXT(30),
  record_endtime TEXT(30),
  record_duration TEXT(20),
  record_callerid TEXT(50),
  record_calledid TEXT(50),
  record_ext TEXT(50),
  record_user TEXT(50),
  record_dept TEXT(50),
  record_trk TEXT(50),
  record_ringcount LONG,
  record_companyid LONG,
  record_linkmanid LONG,
  record_recordfilename TEXT(255),
  record_voice LONGBINARY
);
